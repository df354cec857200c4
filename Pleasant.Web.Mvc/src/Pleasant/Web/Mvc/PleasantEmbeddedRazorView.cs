/*
 * Renders Razor views whose files may be embedded resources. RenderView prepares the page as
 * RazorView does, but first sets its layout to DefaultLayoutPath and looks up the view start page
 * itself, at ~/Views/{name}.{extension}, through the registered VirtualPathProvider, so an
 * embedded view start is found too. The page hierarchy then runs with that start page wrapped
 * around the view.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Compilation;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.WebPages;
using Pleasant.Core;

namespace Pleasant.Web.Mvc
{
	internal class PleasantEmbeddedRazorView : RazorView
	{
		public PleasantEmbeddedRazorView(ControllerContext controllerContext, string viewPath, string layoutPath, bool runViewStartPages, System.Collections.Generic.IEnumerable<string> viewStartFileExtensions)
			: base(controllerContext, viewPath, layoutPath, runViewStartPages, viewStartFileExtensions)
		{ }

		public PleasantEmbeddedRazorView(ControllerContext controllerContext, string viewPath, string layoutPath, bool runViewStartPages, System.Collections.Generic.IEnumerable<string> viewStartFileExtensions, IViewPageActivator viewPageActivator)
			:base(controllerContext, viewPath, layoutPath, runViewStartPages, viewStartFileExtensions, viewPageActivator)
		{}

		/// <summary>The layout the page starts with, before it or its view start sets one; null for none.</summary>
		public string DefaultLayoutPath { get; set; }

		// Copied because StartPageLookup method is private, and there isn't a hook for us otherwise.
		internal static WebPageRenderingBase StartPageLookup(WebPageRenderingBase page, string fileName,
															 System.Collections.Generic.IEnumerable<string> supportedExtensions)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}
			if (string.IsNullOrEmpty(fileName))
			{
				throw new ArgumentException("fileName must be a non-empty argument");
			}
			if (supportedExtensions == null)
			{
				throw new ArgumentNullException("supportedExtensions");
			}
			WebPageRenderingBase childPage = page;
			// Only the root Views folder is searched, not the view's own folder; e.g.
			// ~/Views/_ViewStart with extension cshtml.
			string path = "~/Views/" + fileName;
			// Web Pages 3 keeps its file lookup and page factory to itself; the hosting environment and the build
			// manager give the same.
			string vpath = supportedExtensions.Select(e => path + "." + e).Where(
				p => HostingEnvironment.VirtualPathProvider.FileExists(p)).FirstOrDefault();
			// The first extension, in the given order, whose file exists is used; with none, the
			// view itself is returned and no start page runs.
			if (vpath != null)
			{
				StartPage startPage = (StartPage)BuildManager.CreateInstanceFromVirtualPath(vpath, typeof(StartPage));
				// Set to the path without its extension, not to the file that was found.
				startPage.VirtualPath = path;
				startPage.ChildPage = childPage;
				// The start page becomes the outer page and runs the view as its child.
				childPage = startPage;
			}
			return childPage;
		}


		protected override void RenderView(ViewContext viewContext, TextWriter writer, object instance)
		{
			if (writer == null)
			{
				throw new ArgumentNullException("writer");
			}
			var webViewPage = instance as WebViewPage;
			if (webViewPage == null)
			{
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "WebView Page is null {0}", ViewPath));
			}

			// Hands the view's LayoutPath to the page's OverridenLayoutPath property through
			// reflection.
			CoreReflection.SetReflectedPropertyValue(webViewPage, "OverridenLayoutPath", LayoutPath);
			webViewPage.VirtualPath = ViewPath;
			webViewPage.ViewContext = viewContext;
			webViewPage.ViewData = viewContext.ViewData;
			// InitHelpers builds the page's helpers from ViewContext and ViewData, so both are set
			// before it.
			webViewPage.InitHelpers();
			// Set before the hierarchy runs, so the view or its start page can still replace it; a
			// null DefaultLayoutPath starts the page with no layout.
			webViewPage.Layout = DefaultLayoutPath;
			WebPageRenderingBase startPage = null;
			if (RunViewStartPages)
			{
				// The view start file name is read from RazorViewEngine's static field through
				// reflection.
				string fileName = CoreReflection.GetReflectedStaticFieldValue<string>(typeof(RazorViewEngine), "ViewStartFileName");
				startPage = StartPageLookup(webViewPage, fileName, ViewStartFileExtensions);
			}
			
			// With a start page it runs first and renders the view as its child; with null the
			// view runs alone.
			webViewPage.ExecutePageHierarchy(new WebPageContext(viewContext.HttpContext, null, null), writer, startPage);
		}
	}
}
