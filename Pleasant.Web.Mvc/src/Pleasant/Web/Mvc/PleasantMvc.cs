/*
 * Wires the Pleasant framework into an MVC application. Initialize sets the default model binder,
 * the embedded-resource path provider, the Erc route, the view engines, the metadata provider and
 * the JSON serializer, and adds the mandatory-permission filter when asked. Registered assemblies
 * sit in a static list that feeds the embedded view locator, ErcController and the controller
 * namespace lookup; registering one later rebuilds the view engines so they see it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Script.Serialization;
using AutoFeedback.Client;
using Pleasant.Core;
using Pleasant.Web.Mvc.Binders;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.Mvc.ViewModel;
using Telerik.Web.Mvc.Infrastructure.Serializer;

namespace Pleasant.Web.Mvc
{
	public static class PleasantMvc
	{
		/// <summary>
		/// Duplicates are kept here; the view locator skips them when it copies the list.
		/// </summary>
		private static List<string> _registeredAssemblies = new List<string>();

		public static void Initialize(bool permissionsAreMandatory, RouteCollection routes)
		{
			PleasantApplication.Initialize(true);

			if (permissionsAreMandatory)
			{
				GlobalFilters.Filters.Add(new GlobalMandatoryPermissionFilter());
			}

			ModelBinders.Binders.DefaultBinder = new PleasantModelBinder();

			HostingEnvironment.RegisterVirtualPathProvider(new EmbeddedViewPathProvider());
			// False because ActivateViewEngines runs just below anyway.
			RegisterAssembly("Pleasant.Web.Mvc", false);

			ActivateViewEngines();

			RegisterRoutes(routes);
			RegisterJavascriptConverter();
			ModelMetadataProviders.Current = new MetadataProvider();
			// Gets the file name of the assembly whose code called Initialize.
			AutoFeedbackSender.AssemblyName = Path.GetFileName(Assembly.GetCallingAssembly().Location);
		}

		private static void RegisterRoutes(RouteCollection routes)
		{
			routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
			routes.MapRoute("EmbeddedResources", "Erc/{*path}", new {controller = "Erc", action = "Index"});
		}

		private static void ActivateViewEngines()
		{
			var locatorBase = new EmbeddedViewLocator();
			_registeredAssemblies.ForEach(locatorBase.RegisterAssembly);
			// Removes every engine, the stock ones included, so only the two Pleasant engines
			// resolve views, both sharing one locator.
			ViewEngines.Engines.Clear();
			ViewEngines.Engines.Add(new PleasantViewEngine(locatorBase));
			ViewEngines.Engines.Add(new PleasantRazorViewEngine(locatorBase));
		}

		private static void RegisterJavascriptConverter()
		{
			var serializer = new DefaultJavaScriptSerializer();
			serializer.RegisterConverters(new List<JavaScriptConverter> { new VMJavascriptConverter() });
			JavaScriptSerializerFactory.Instance = serializer;
		}

		internal static void ComposeParts(object o)
		{
			// Each call builds a new catalog and container, scanning the bin folder again.
			var catalog = new DirectoryCatalog(Path.Combine(CorePath.GetApplicationFolder(), "bin"));
			var container = new CompositionContainer(catalog);
			container.ComposeParts(o);
		}


		public static void RegisterAssembly(string assemblyName, bool reactivateViewEngines = true)
		{
			_registeredAssemblies.Add(assemblyName);
			// Controllers are also looked for in {assembly}.Controllers, e.g.
			// Pleasant.Web.Mvc.Controllers, where ErcController lives.
			ControllerBuilder.Current.DefaultNamespaces.Add(assemblyName + ".Controllers");
			if (reactivateViewEngines)
			{
				ActivateViewEngines();
			}
		}

		public static IList<string> GetRegisteredAssemblies()
		{
			// The live list itself, not a copy, so later registrations show up for callers.
			return _registeredAssemblies;
		}
	}
}
