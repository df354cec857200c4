using System.Linq;
using System.Web.Mvc;
using Pleasant.Web.Mvc;

namespace Pleasant.Web.Mvc
{
    /// <summary>
    /// Conbines Razor view Engine and embedded view locater to maintain consistent priority
    /// </summary>
    public class PleasantRazorViewEngine : RazorViewEngine
    {
        /// <summary>
        /// Locator consulted only after the base engine's own locations miss; set once by the
        /// constructor.
        /// </summary>
        protected IViewLocator ViewLocator;

        public PleasantRazorViewEngine(IViewLocator viewLocator)
        {
            this.ViewLocator = viewLocator;
        }


        public override ViewEngineResult FindView(ControllerContext controllerContext, string viewName, string masterName, bool useCache)
        {
            // Base lookup runs first so templates in the usual folders always win over located
            // ones.
            var defaultResult = base.FindView(controllerContext, viewName, masterName, useCache);

            //Return if found in the default location
            if (defaultResult.View != null)
                return defaultResult;

            //Find in Pleasant.Mvc view locater
            var mvcResult = ViewLocator.FindView(controllerContext, viewName, masterName, this.FileExtensions, useCache);
            // On a miss the caller gets every searched location from both lookups, so error pages
            // list them all.
            if (mvcResult.FoundView)
            {
                // Located views are wrapped in PleasantEmbeddedRazorView, which receives the
                // master name and this engine's file extensions. The layout ("_Layout", found as
                // views are) is every such view's default; a view may set its own or none.
                var layout = ViewLocator.FindPartialView(controllerContext, "_Layout", this.FileExtensions, useCache);
                return new ViewEngineResult(new PleasantEmbeddedRazorView(controllerContext,mvcResult.ViewPath, masterName , true, this.FileExtensions) { DefaultLayoutPath = layout.ViewPath }, this);
            }

            //Create combined result for searched locations
            return new ViewEngineResult(defaultResult.SearchedLocations.Concat(mvcResult.SearchedLocations));
        }

        public override ViewEngineResult FindPartialView(ControllerContext controllerContext, string partialViewName, bool useCache)
        {
            // Same order as FindView: default partial locations first, then the locator.
            var defaultResult = base.FindPartialView(controllerContext, partialViewName, useCache);

            //Return if found in the default location
            if (defaultResult.View != null)
                return defaultResult;

            //Find in Pleasant.Mvc view locater
            var mvcResult = ViewLocator.FindPartialView(controllerContext, partialViewName, this.FileExtensions, useCache);
            if (mvcResult.FoundView)
            {
                // Partials found by the locator use the engine's own CreatePartialView, unlike
                // full views.
                return new ViewEngineResult(CreatePartialView(controllerContext, mvcResult.ViewPath),this);
            }

            //Create combined result for searched locations
            return new ViewEngineResult(defaultResult.SearchedLocations.Concat(mvcResult.SearchedLocations));
        }
    }

    /// <summary>
    /// Combines WebFormView Engine and embedded view locater to maintain consistent priority
    /// </summary>
    public class PleasantViewEngine : WebFormViewEngine
    {
        /// <summary>
        /// Same lookup order as the Razor engine, applied to WebForms templates.
        /// </summary>
        protected IViewLocator ViewLocator;

        public PleasantViewEngine(IViewLocator viewLocator)
        {
            this.ViewLocator = viewLocator;
        }


        public override ViewEngineResult FindView(ControllerContext controllerContext, string viewName, string masterName, bool useCache)
        {
            var defaultResult = base.FindView(controllerContext, viewName, masterName, useCache);

            //Return if found in the default location
            if (defaultResult.View != null)
                return defaultResult;

            //Find in Pleasant.Mvc view locater
            var mvcResult = ViewLocator.FindView(controllerContext, viewName, masterName, this.FileExtensions, useCache);
            if (mvcResult.FoundView)
            {
                // WebForms views found by the locator go through the base CreateView with the
                // located path.
                return new ViewEngineResult(CreateView(controllerContext, mvcResult.ViewPath, masterName), this);
            }

            //Create combined result for searched locations
            return new ViewEngineResult(defaultResult.SearchedLocations.Concat(mvcResult.SearchedLocations));
        }

        public override ViewEngineResult FindPartialView(ControllerContext controllerContext, string partialViewName, bool useCache)
        {
            var defaultResult = base.FindPartialView(controllerContext, partialViewName, useCache);

            //Return if found in the default location
            if (defaultResult.View != null)
                return defaultResult;

            //Find in Pleasant.Mvc view locater
            var mvcResult = ViewLocator.FindPartialView(controllerContext, partialViewName, this.FileExtensions, useCache);
            if (mvcResult.FoundView)
            {
                return new ViewEngineResult(CreatePartialView(controllerContext, mvcResult.ViewPath),this);
            }

            //Create combined result for searched locations
            return new ViewEngineResult(defaultResult.SearchedLocations.Concat(mvcResult.SearchedLocations));
        }
    }
}
