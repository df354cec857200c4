/*
 * Serves the license pages in the License area: a status page with a product-key form, online
 * activation by posted key, and a manual flow for offline activation. In the manual flow, GET
 * ManualActivation builds a request for the key and caches its Response for ten minutes under a
 * new GUID, which the view gets as ViewBag.CacheId. Download then reads the entry back by that id.
 * A posted activation file is parsed and passed to ActivationManager.Activate. Every failure path
 * shows an AlertMessenger error and writes a log entry.
 */
using Pleasant.Activation.Mvc.Models;
using Pleasant.Extensions;
using Pleasant.Licensing.Data;
using Pleasant.Logging;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using System;
using System.IO;
using System.Web;
using System.Web.Caching;
using System.Web.Mvc;
using System.Web.Mvc.Routing;

namespace Pleasant.Activation.Mvc.Controllers
{
	[RouteArea("License")]
	[Permission("42B47F47-02D3-47B5-B833-DF4CE1F87461")]
	[OverrideableRouteAttribute("{action}")]
	public class LicenseController : PleasantController
	{


		protected static readonly ILog Log = LogManager.GetCurrentClassLogger();
		protected ActivationManagerMvc ActivationManager { get; private set; }

		


		public LicenseController(ActivationManagerMvc activationManager)
		{
			// The controller cannot work without the manager, so a missing one fails at
			// construction rather than on the first request.
			if (activationManager == null)
			{
				throw new ArgumentNullException("activationManager");
			}
			ActivationManager = activationManager;
		}


		#region Routes
		public ActionResult Status()
		{
			return View(new VMActivationPage(ActivationManager));
		}
		[HttpPost]
		public ActionResult Status(VMActivationPage model, string option)
		{
			try
			{
				// The "manual" option skips online activation and carries the typed key to the GET
				// ManualActivation action, where model binding matches ProductKey to productKey
				// case-insensitively.
				if (option == "manual")
				{
					return RedirectToAction("ManualActivation", new { ProductKey = model.ProductKey });
				}

				var result = ActivationManager.Activate(model.ProductKey);

				if (result.Success)
				{
					AlertMessenger.Success("Activation Successful!");
					return RedirectToAction("Status");
				}

				// When the error text contains the communication-failure message, a hint to use
				// offline activation is appended to the alert; the log line leaves it out.
				AlertMessenger.Error("Activation Failed!  " + result.ErrorMessage + (result.ErrorMessage.Contains("Could not communicate with licensing authority: ") ? "\nTry offline activation instead." : string.Empty));
				Log.Error("Activation Failed!  " + result.ErrorMessage);
				return View(model);
			}
			catch (Exception ex)
			{
				AlertMessenger.Error("Activation incomplete!  The following exception was encountered: \n" + ex.Message);
				Log.Error("Activation incomplete!  The following exception was encountered: \n" + ex.Message, ex);
				return View(model);
			}
		}

		public ActionResult ManualActivation(string productKey)
		{
			try
			{
				var request = ActivationManager.GenerateActivationRequest(productKey);

				// A null request is turned into an exception so that the catch block below shows
				// its message and redirects back to Status.
				if (request == null)
				{
					throw new Exception("We were unable to generate a request file using this Key.  Please contact the vendor.");
				}
				var cacheId = Guid.NewGuid();
				// The entry expires a fixed ten minutes after creation, with no sliding renewal,
				// and NotRemovable keeps memory pressure from evicting it sooner; Download depends
				// on it still being there.
				HttpContext.Cache.Add(cacheId.ToString(), request.Response, null, Core.Dtz.NowAndHere.AddElapsedMinutes(10).DT, Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, null);

				dynamic view = ViewBag;
				view.CacheId = cacheId;

				return View();
			}
			catch (Exception ex)
			{
				AlertMessenger.Error("Activation incomplete!  The following exception was encountered: " + ex.Message);
				Log.Error("Activation incomplete!  The following exception was encountered: " + ex.Message, ex);
				return RedirectToAction("Status");
			}
		}

		[HttpPost]
		public ActionResult ManualActivation(HttpPostedFileBase activation)
		{
			// With no file uploaded, nothing is parsed and the upload view is shown again with an
			// error.
			if (activation == null)
			{
				AlertMessenger.Error("Please upload an activation file.");
				Log.Error("Please upload an activation file.");
				return View();
			}

			try
			{
				// Reading the uploaded stream may throw on a malformed file; the catch below
				// reports that as an incomplete activation.
				var response = ActivationTransferObject.LoadFromStream(activation.InputStream);

				var result = ActivationManager.Activate(response);

				if (result.Success)
				{
					AlertMessenger.Success("Activation Successful!");
					return RedirectToAction("Status");
				}

				AlertMessenger.Error("Activation Failed!  " + result.ErrorMessage);
				Log.Error("Activation Failed!  " + result.ErrorMessage);
				return View();
			}
			catch (Exception ex)
			{
				AlertMessenger.Error("Activation incomplete!  The following exception was encountered: " + ex.Message);
				Log.Error("Activation incomplete!  The following exception was encountered: " + ex.Message, ex);
				return View();
			}
		}


		public ActionResult Download(Guid id)
		{
			// The entry is missing once its ten minutes have passed or for an unknown id, and the
			// as-cast also gives null for a cached object of another type.
			var response = HttpContext.Cache.Get(id.ToString()) as ActivationTransferObject;
			if (response == null)
			{
				dynamic view = ViewBag;
				view.ErrorMessage = "The activation response has expired. Please submit the activation request again.";
				return View("Error");
			}
			var memoryStream = new MemoryStream();
			response.SaveToStream(memoryStream);
			// SaveToStream leaves the position at the end, so it is rewound; otherwise File would
			// send an empty download.
			memoryStream.Position = 0;
			return File(memoryStream, "application/octet-stream", "ActivationRequest.dat");
		}
		#endregion
	}
}
