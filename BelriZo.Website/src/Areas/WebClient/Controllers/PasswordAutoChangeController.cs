/*
 * Handles the password auto-change settings of a credential or credential group. A partial view
 * renders the settings panel, and JSON actions create and delete hosts, attach or detach a host
 * for a credential object, and start password changes. Each action takes its data context from the
 * injected provider and passes the user's comment or flag on to the auto-change business layer.
 * Create reports business faults with HTTP 403, while the other JSON actions answer status error
 * in a normal response.
 */
using System;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.PasswordAutoChange;
using BelriZo.Localization;
using BelriZo.Website.Areas.WebClient.Models.PasswordAutoChange;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class PasswordAutoChangeController : Controller
	{
		private readonly IPasswordAutoChangeBusinessLayer _autoChangeBl;
		private readonly IBelriZoBusinessLayer _bl;
		private readonly IBelriZoDataContextProvider _contextProvider;

		public PasswordAutoChangeController(IPasswordAutoChangeBusinessLayer autoChangeBl, IBelriZoBusinessLayer bl, IBelriZoDataContextProvider contextProvider)
		{
			_autoChangeBl = autoChangeBl;
			_bl = bl;
			_contextProvider = contextProvider;
		}

		[HttpGet]
		public PartialViewResult CredentialObject(Guid id)
		{
			var dc = _contextProvider.Current;
			CredentialObject credentialObject;
			try
			{
				// Tries a group without loading its children. An invalid-argument fault makes the
				// id be read as a single credential, and other exceptions propagate.
				credentialObject = _bl.ReadCredentialGroupIgnoreChildren(dc, id);
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				credentialObject = _bl.ReadCredential(dc, id);
			}

			// IsCredentialGroup is tested on the runtime type of whichever object was read.
			// CommentRequired is checked for ModifyPasswordAutoChangeSettings.
			var credentialObjectPasswordAutoChangeVm = new VMPasswordAutoChange
			{
				CredentialObjectId = id,
				CredentialObjectName = credentialObject.Name ?? "",
				IsCredentialGroup = credentialObject is CredentialGroup,
				CommentRequired = _bl.IsCommentRequired(dc, id, "ModifyPasswordAutoChangeSettings"),
			};
			return PartialView(credentialObjectPasswordAutoChangeVm);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Create(VMCredentialHost newHost)
		{
			var dc = _contextProvider.Current;
			// The view model converts itself to the business object, while its Comment is passed
			// to the business layer separately.
			var credentialHost = newHost.ToBusinessObject();
			try
			{
				_autoChangeBl.CreateCredentialHost(dc, credentialHost, newHost.Comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultException f)
			{
				// A business fault comes back with status 403, the exception's ToString text
				// including its stack trace, and its message.
				Response.StatusCode = 403;
				return Json(new { status = "Error", Error = f.ToString(), Message = f.Message });
			}
		}

		[ValidateAntiForgeryToken]
		[HttpPost]
		public JsonResult Delete(Guid credentialHostId, string comment)
		{
			try
			{
				var dc = _contextProvider.Current;

				_autoChangeBl.DeleteCredentialHost(dc, credentialHostId, comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				// Only invalid-argument faults are caught here; any other exception propagates.
				return Json(new { status = "error", ErrorWithRequestMessage = BelriZo_Website_Resources.ErrorWithRequestMessage });
			}
		}

		[ValidateAntiForgeryToken]
		[HttpPost]
		public JsonResult Select(Guid credentialHostId, Guid currentCredentialObjectId, string comment)
		{
			try
			{
				var dc = _contextProvider.Current;

				// Attaches the host to the given credential object. Deselect below takes the same
				// arguments and calls the matching business method.
				_autoChangeBl.SelectCredentialHost(dc, credentialHostId, currentCredentialObjectId, comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				return Json(new { status = "error", ErrorWithRequestMessage = BelriZo_Website_Resources.ErrorWithRequestMessage });
			}
		}

		[ValidateAntiForgeryToken]
		[HttpPost]
		public JsonResult Deselect(Guid credentialHostId, Guid currentCredentialObjectId, string comment)
		{
			try
			{
				var dc = _contextProvider.Current;

				_autoChangeBl.DeselectCredentialHost(dc, credentialHostId, currentCredentialObjectId, comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				return Json(new { status = "error", ErrorWithRequestMessage = BelriZo_Website_Resources.ErrorWithRequestMessage });
			}
		}

		[ValidateAntiForgeryToken]
		[HttpPost]
		public JsonResult ChangePasswords(Guid credentialHostId, Guid? currentCredentialObjectId)
		{
			try
			{
				var dc = _contextProvider.Current;
				// currentCredentialObjectId may be null and is passed on unchanged, together with
				// the true flag.
				_autoChangeBl.ChangePasswords(dc, credentialHostId, currentCredentialObjectId, true);
				return Json(new { status = "success" });
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				// The invalid-argument case gets the generic localized message, while any other
				// business fault returns its own message in the next handler.
				return Json(new { status = "error", ErrorWithRequestMessage = BelriZo_Website_Resources.ErrorWithRequestMessage });
			}
			catch (BLFaultException e)
			{
				return Json(new { status = "error", ErrorWithRequestMessage = e.Message });
			}
		}
	}
}
