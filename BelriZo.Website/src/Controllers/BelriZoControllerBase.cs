using BelriZo.Business;
using Pleasant.Web.Mvc.ControllerBases;

namespace BelriZo.Website.Controllers
{
    /// <summary>
    /// Base of the site's controllers: the request's data context, which the global
    /// BelriZoDataContextMvcFilterAttribute builds for the signed-in user (or "anonymous").
    /// </summary>
    public abstract class BelriZoControllerBase : PleasantController
    {
        protected BelriZoDataContext CurrentDataContext
        {
            get { return (BelriZoDataContext)HttpContext.Items["BelriZo_MVC_DataContext"]; }
        }
    }
}
