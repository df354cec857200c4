/*
 * Manages the notifications attached to a credential or credential group. A partial view builds
 * the edit form with role, user and trigger choices, a grid action lists the existing
 * notifications, and JSON actions create, update and delete them. Create and the partial view
 * first try the id as a credential group and fall back to a credential when that lookup throws
 * BLFaultExceptionInvalidArgument. Create and Update build the recipient and triggering lists from
 * posted GUIDs and turn a missing list into an empty one. Results come back as JSON with a status
 * field, and Create and Update also set HTTP 403 on business faults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Localization;
using BelriZo.Website.Areas.WebClient.Helpers;
using BelriZo.Website.Areas.WebClient.Models.Notification;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class NotificationController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;

		public NotificationController(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		/// <summary>
		/// Parses the request value named Id rather than an action parameter, and throws if it is
		/// missing or not a GUID. Select reads its credential object id through this property.
		/// </summary>
		private Guid CredentialObjectId => new Guid(ValueProvider.GetValue("Id").AttemptedValue);

		/// <summary>
		/// Triggers sorted by name become dropdown items whose Value is the trigger id as text. The
		/// query stays deferred until the view enumerates it.
		/// </summary>
		private IEnumerable<SelectListItem> PopulateNotificationTriggerChoices(BelriZoDataContext dc)
		{
			var result = _bl.ReadNotificationTriggers(dc).OrderBy(x => x.Name).Select(x => new SelectListItem {Text = x.Name, Value = x.Id.ToString()});
			return result;
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public JsonResult DeleteNotificationRow(Guid id, string comment = null)
		{
			try
			{
				var dc = CurrentDataContext;
				_bl.DeleteNotification(dc, id, comment);
				return Json(new
					{
						status = "success"
					});
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				return Json(new
					{
						status = "error",
						ErrorWithRequestMessage = BelriZo_Website_Resources.ErrorWithRequestMessage
					});
			}
		}

		public ActionResult SelectRecipientRoles(Guid Id, List<SelectListItem> recipientRoleChoices)
		{
			return Json("", JsonRequestBehavior.AllowGet);
		}

		public ActionResult SelectTriggeringRoles(Guid Id)
		{
			return Json("", JsonRequestBehavior.AllowGet);
		}

		[ValidateAntiForgeryToken]
		[HttpPost]
		public ActionResult Update(VmCredentialObjectNotifications vm, Guid credentialObjectId, Guid ChosenTrigger, string Name, List<Guid> RecipientRoles, List<Guid> TriggeringRoles, List<Guid> RecipientUsers, List<Guid> TriggeringUsers)
		{
			var dc = CurrentDataContext;
			// The notification keeps its entry and trigger; its name and the four lists are replaced by the posted ones.
			var notification = _bl.ReadNotification(dc, vm.Id);
			notification.Name = Name;
			// A null list, as when the form posts no items for it, clears the stored list instead
			// of keeping it. Each new entry carries only an Id.
			notification.RecipientRoles = RecipientRoles?.Select(x => new NotificationRole{Id = x}).ToList() ?? new List<NotificationRole>();
			notification.TriggeringRoles = TriggeringRoles?.Select(x => new NotificationRole{Id = x}).ToList() ?? new List<NotificationRole>();
			notification.RecipientUsers = RecipientUsers?.Select(x => new NotificationUser {Id = x}).ToList() ?? new List<NotificationUser>();
			notification.TriggeringUsers = TriggeringUsers?.Select(x => new NotificationUser {Id = x}).ToList() ?? new List<NotificationUser>();

			try
			{
				_bl.UpdateNotification(dc, notification, vm.Comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultException f)
			{
				// A business fault is returned with status 403 and the exception's ToString text,
				// which includes the stack trace, plus its message.
				Response.StatusCode = 403;
				return Json(new { status = "Error", Error = f.ToString(), Message = f.Message });
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Create(Guid credentialObjectId, string comment, Guid ChosenTrigger, string Name, List<Guid> RecipientRoles, List<Guid> TriggeringRoles, List<Guid> RecipientUsers, List<Guid> TriggeringUsers, int? PassExpiryLeadTime)
		{
			var dc = CurrentDataContext;
			CredentialObject credentialObject;
			// The id is tried as a group first. On BLFaultExceptionInvalidArgument it is read as a
			// single credential instead, and any other exception, or a fault from ReadCredential,
			// propagates.
			try
			{
				credentialObject = _bl.ReadCredentialGroup(dc, credentialObjectId, 0);
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				credentialObject = _bl.ReadCredential(dc, credentialObjectId);
			}

			var notification = new Notification
			{
				Name = Name,
				NotificationTrigger = _bl.ReadNotificationTrigger(dc, ChosenTrigger),
				CredentialObject = credentialObject,
				
				RecipientRoles = RecipientRoles?.Select(x => new NotificationRole{Id = x}).ToList() ?? new List<NotificationRole>(),
				TriggeringRoles = TriggeringRoles?.Select(x => new NotificationRole{Id = x}).ToList() ?? new List<NotificationRole>(),
				RecipientUsers = RecipientUsers?.Select(x => new NotificationUser {Id = x}).ToList() ?? new List<NotificationUser>(),
				TriggeringUsers = TriggeringUsers?.Select(x => new NotificationUser {Id = x}).ToList() ?? new List<NotificationUser>()
			};
			// The lead time applies only to expiring-password triggers; for example, a posted 48
			// becomes a 48-hour TimeSpan. For those triggers the value must be posted, because
			// Value on a null int? throws InvalidOperationException. Other triggers store null.
			notification.PasswordExpireLeadTime = notification.NotificationTrigger.ExpiringPassword ? TimeSpan.FromHours(PassExpiryLeadTime.Value) : (TimeSpan?) null;

			try
			{
				_bl.CreateNotification(dc, notification, comment);
				return Json(new
                        {
                            status = "success"
                        });
			}
			catch (BLFaultException f)
			{
				// Same 403 fault reply as in Update.
				Response.StatusCode = 403;
				return Json(new { status = "Error", Error = f.ToString(), Message = f.Message });
			}
		}

		#region "Notifications Grid"

		//Read Notifications

		public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, Guid id, GridCommand command = null)
		{
			var dc = CurrentDataContext;

			// A null result from the business layer is treated as no notifications.
			var notifications = _bl.ReadNotificationsByCredentialObject(dc, CredentialObjectId) ?? new List<Notification>();

			// Notifications are sorted by name before Kendo applies the request. AllowGet lets the
			// grid read through GET, since this action carries no HttpPost.
			var transObj = notifications.OrderBy(z => z.Name).Select(c => new VMNotification(c, CredentialObjectId));
			return Json(transObj.ToDataSourceResult(request), JsonRequestBehavior.AllowGet);
		}

		#endregion

		#region "Notifications Grid Partial View"

		public PartialViewResult CredentialObject(Guid id)
		{
			var dc = CurrentDataContext;
			CredentialObject credentialObject;
			// Uses the same group-then-credential fallback as Create.
			try
			{
				credentialObject = _bl.ReadCredentialGroup(dc, id, 0);
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				credentialObject = _bl.ReadCredential(dc, id);
			}

			// The role and user helpers are called separately for the recipient and triggering
			// dropdowns. CommentRequired is checked for ModifyNotificationSettings on this object.
			var credentialObjectNotificationVm = new VmCredentialObjectNotifications
			{
				CredentialObjectId = id,
				Name = credentialObject.Name ?? "",
				RecipientRoleChoices = DropdownHelper.RoleChoices(dc),
				RecipientUserChoices = DropdownHelper.UserChoices(dc),
				TriggeringRoleChoices = DropdownHelper.RoleChoices(dc),
				TriggeringUserChoices = DropdownHelper.UserChoices(dc),
				NotificationTriggerChoices = PopulateNotificationTriggerChoices(dc),
				CommentRequired = _bl.IsCommentRequired(dc, id, "ModifyNotificationSettings")
			};
			return PartialView(credentialObjectNotificationVm);
		}

		#endregion

		[HttpGet]
		public ActionResult PasswordExpirationEnabled(Guid id)
		{
			var dc = CurrentDataContext;
			var trigger = _bl.ReadNotificationTrigger(dc, id);
			var isEnabled = trigger.ExpiringPassword;
			// An expiring-password trigger yields hours 24, and any other trigger yields -1.
			var returnValue = isEnabled ? 24 : -1;
			return Json(new {hours = returnValue}, JsonRequestBehavior.AllowGet);
		}
	}
}
