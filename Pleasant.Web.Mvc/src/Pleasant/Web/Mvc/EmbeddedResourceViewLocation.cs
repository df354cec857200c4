using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Mvc;
using Pleasant.Extensions;

namespace Pleasant.Web.Mvc
{
	// Looks for views in embedded resources.

	public class EmbeddedViewLocator : IViewLocator
	{
		/// <summary>
		/// Maps "{assembly full name}.{view name}" to the matching manifest resource name; used
		/// only when callers pass useCache.
		/// </summary>
		private readonly Dictionary<string, string> _viewPathCache = new Dictionary<string, string>();
		private IList<string> _registeredAssemblies = new List<string>();

		/// <summary>
		/// Duplicate names are ignored, so registering an assembly twice does not search it twice.
		/// </summary>
		public void RegisterAssembly(string assemblyName)
		{
			if (!_registeredAssemblies.Contains(assemblyName))
				_registeredAssemblies.Add(assemblyName);
		}

		/// <summary>
		/// A partial is looked for in its controller's views first ("Security.CredentialObject", where several
		/// controllers have a partial of that name), then by its name alone.
		/// </summary>
		public ViewLocatorResult FindPartialView(ControllerContext controllerContext, string partialViewName, IEnumerable<string> fileExtensions, bool useCache)
		{
			var own = GetViewResource(controllerContext, partialViewName, false, fileExtensions, useCache);
			return own.FoundView ? own : GetViewResource(controllerContext, partialViewName, true, fileExtensions, useCache);
		}

		public ViewLocatorResult FindView(ControllerContext controllerContext, string viewName, string masterName, IEnumerable<string> fileExtensions, bool useCache)
		{
			return GetViewResource(controllerContext, viewName, false, fileExtensions, useCache);
		}
		/// <summary>
		/// The controller's own assembly is searched first, then the assemblies of the controllers it
		/// derives from (a site's controller that extends a module's keeps the module's views), then
		/// every other registered assembly in registration order.
		/// </summary>
		protected ViewLocatorResult GetViewResource(ControllerContext controllerContext, string viewName, bool isPartial, IEnumerable<string> fileExtensions, bool useCache)
		{
            var controllerAssembly = System.Reflection.Assembly.GetAssembly(controllerContext.Controller.GetType());

			// Full views are prefixed with the controller route value, giving "Home.Index.cshtml";
			// partial names are used as given. A view named by its path in the site
			// ("~/Views/Account/ChangePassword.cshtml", or in an area's folder) is the embedded "Account.ChangePassword".
			var sitePath = System.Text.RegularExpressions.Regex.Match(viewName, @"^~/(?:Areas/[^/]+/)?Views/([^/]+)/([^/]+)\.[^./]+$");
			if (sitePath.Success)
				viewName = sitePath.Groups[1].Value + "." + sitePath.Groups[2].Value;
			else if (!isPartial)
				viewName = controllerContext.Controller.ValueProvider.GetValue("controller").RawValue + "." + viewName;

			var result = (from fex in fileExtensions
							  let viewPath = FindViewPath(controllerAssembly, viewName + "." + fex, useCache)
							  where viewPath != null
							  select viewPath).FirstOrDefault();

			for (var baseType = controllerContext.Controller.GetType().BaseType; result == null && baseType != null && baseType != typeof(Controller); baseType = baseType.BaseType)
			{
				result = (from fex in fileExtensions
						  let viewPath = FindViewPath(baseType.Assembly, viewName + "." + fex, useCache)
						  where viewPath != null
						  select viewPath).FirstOrDefault();
			}

			if (result == null)
			{
				result = _registeredAssemblies                        
                         .Where(a => a != controllerAssembly.FullName)
                         .SelectMany(a => from fex in fileExtensions
                                          let viewPath = FindViewPath(Assembly.Load(a), viewName + "." + fex, useCache)
                                          where viewPath != null
                                          select viewPath)
                         .FirstOrDefault();
			}

			var foundAssembly = result;

			if (foundAssembly != null)
				return new ViewLocatorResult(EmbeddedResourceFile.GetEmbeddedResourcePath(foundAssembly.Item1, foundAssembly.Item2));
			
			// On a miss, the searched locations are the registered assembly names plus the
			// controller's assembly name.
			return new ViewLocatorResult(_registeredAssemblies.Union(controllerAssembly.FullName.ToEnumerable()));
		}

		/// <summary>
		/// Returns null when no resource ends with the name, and SingleOrDefault throws if more
		/// than one does, so view names must stay unique by suffix inside an assembly.
		/// </summary>
		protected Tuple<Assembly,string> FindViewPath(Assembly assembly, string viewName, bool useCache)
		{
			string viewMatch = string.Concat(assembly.FullName, '.', viewName);
			if (useCache && _viewPathCache.ContainsKey(viewMatch))
				return new Tuple<Assembly, string>(assembly, _viewPathCache[viewMatch]);

			// Suffix matching is done case-insensitively, with slashes turned into dots to match
			// manifest resource naming.
			string resourceViewName = viewName.Replace('/', '.').ToLowerInvariant();

			string viewPath = (assembly
						.GetManifestResourceNames()
						.Where(resourceName => resourceName.ToLowerInvariant().EndsWith(resourceViewName)))
							.SingleOrDefault();

			if (viewPath == null) return null;

			if (useCache)
				_viewPathCache[viewMatch] = viewPath;

			return new Tuple<Assembly, string>(assembly, viewPath);
		}
	}

	/// <summary>
	/// Holds either a found view path or the list of searched locations, never both; the
	/// constructor used decides which.
	/// </summary>
	public class ViewLocatorResult
	{
		public IEnumerable<string> SearchedLocations { get; private set; }
		public string ViewPath { get; private set; }
		public bool FoundView
		{
			get { return ViewPath != null; }
		}

		public ViewLocatorResult(IEnumerable<string> searchedLocations)
		{
			if (searchedLocations == null)
				throw new ArgumentNullException("searchedLocations");

			SearchedLocations = searchedLocations;
		}

		public ViewLocatorResult(string viewPath)
		{
			if (viewPath == null)
				throw new ArgumentNullException("viewPath");

			ViewPath = viewPath;
		}
	}
}
