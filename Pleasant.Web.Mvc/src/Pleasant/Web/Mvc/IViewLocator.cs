/*
 * Lets a view engine look up full or partial views from another source; the engines here call it
 * only after their own search finds nothing.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc
{
    public interface IViewLocator
    {
        ViewLocatorResult FindPartialView(ControllerContext controllerContext, string partialViewName, IEnumerable<string> fileExtensions, bool useCache);
        ViewLocatorResult FindView(ControllerContext controllerContext, string viewName, string masterName, IEnumerable<string> fileExtensions, bool useCache);
    }
}
