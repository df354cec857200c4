/*
 * Wraps the library's license controller under the License routes. GET actions delegate unchanged.
 * Before each POST is handed to the base, it stores the current operation context and license keys
 * in the ambient context under string keys. Code reached from the base call can then read them.
 */
using System.Web;
using System.Web.Mvc;
using Pleasant.Context;
using Pleasant.Owin;
using BelriZo.Business;
using BelriZo.Business.Data;
using Pleasant.Activation.Mvc;
using Pleasant.Activation.Mvc.Models;

namespace BelriZo.Website.Areas.License.Controllers
{
	public class LicenseController : Pleasant.Activation.Mvc.Controllers.LicenseController
	{
	    private IAmbientContext AmbientContext { get; }
        
        #region Constructors

        public LicenseController(ActivationManagerMvc activationManager, IAmbientContext ambientContext)
            : base(activationManager)
		{
		    AmbientContext = ambientContext;
		}

		#endregion

		protected IBelriZoOperationContext OperationContext
		{
            // Resolves the provider from the OWIN dependency resolver and builds a new context on
            // every read.
            get { return HttpContext.GetOwinContext().GetDependencyResolver().GetInstance<IBelriZoWebOperationContextProvider>().Build(HttpContext.GetOwinContext()); }
		}

		[Route("License/Status")]
		public ActionResult Status()
		{
			return base.Status();
		}

		[HttpPost, Route("License/Status")]
		public ActionResult Status(VMActivationPage model, string option)
		{
		    AmbientContext["operationContext"] = OperationContext;
		    // Captured before the base call runs, so it holds the key that was current before this
		    // request's activation.
		    AmbientContext["oldLicenseKey"] = PasswordServerActivation.LicenseKey;
		    AmbientContext["newLicenseKey"] = model.ProductKey;
			return base.Status(model, option);
		}

	    [Route("License/ManualActivation")]
		public ActionResult ManualActivation(string productKey)
		{
			return base.ManualActivation(productKey);
		}

		[HttpPost, Route("License/ManualActivation")]
		public ActionResult ManualActivation(HttpPostedFileBase activation)
		{
		    // Manual activation records only the context and the previous key; no newLicenseKey
		    // entry is set here.
		    AmbientContext["operationContext"] = OperationContext;
            AmbientContext["oldLicenseKey"] = PasswordServerActivation.LicenseKey;
			return base.ManualActivation(activation);
		}
	}
}
