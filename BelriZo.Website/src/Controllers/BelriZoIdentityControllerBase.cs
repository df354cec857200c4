/*
 * Base for controllers whose operation context is an identity context. For each context it
 * resolves IBelriZoWebOperationContextProvider from the OWIN context's dependency resolver and
 * calls BuildIdentity.
 */
using System.Web;
using CommonServiceLocator;
using BelriZo.Business;
using Pleasant.Web.Mvc.ControllerBases;
using Pleasant.Owin;

namespace BelriZo.Website.Controllers
{
    public abstract class BelriZoIdentityControllerBase : PleasantController<IBelriZoIdentityOperationContext>
    {
        protected override IBelriZoIdentityOperationContext BuildContext()
        {
            return HttpContext.GetOwinContext().GetDependencyResolver().GetInstance<IBelriZoWebOperationContextProvider>().BuildIdentity(HttpContext.GetOwinContext());
        }
    }
}
