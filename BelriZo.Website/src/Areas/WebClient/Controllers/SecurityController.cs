/*
 * Serves the web client's security panel, where access rows (a permission set granted to a user or
 * role) are listed and edited. Credential and Group return the same view model for a credential or
 * a group, or an error partial when the current user has no security access. The POST actions
 * create or delete an access row and block or unblock permission inheritance through the security
 * business layer, each answering with a JSON status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Security;
using BelriZo.Website.Areas.WebClient.Helpers;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Areas.WebClient.Models.Security;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
	[PermitAuthenticatedUsers]
	public class SecurityController : BelriZoControllerBase
	{
		private readonly IBelriZoBusinessLayer _bl;
		private readonly ISecurityBusinessLayer _securityBusinessLayer;

		public SecurityController(IBelriZoBusinessLayer bl, ISecurityBusinessLayer securityBusinessLayer)
		{
			_bl = bl;
			_securityBusinessLayer = securityBusinessLayer;
		}

		/// <summary>
		/// Lists the permission sets the current user may grant on the object, sorted by name, as
		/// dropdown items whose value is the set's id.
		/// </summary>
		private IEnumerable<SelectListItem> PopulatePermissionSetChoices(BelriZoDataContext dc, Guid credentialObjectId)
		{
			var grantablePermissionSets = _securityBusinessLayer.ReadGrantablePermissionSets(dc, credentialObjectId)
				.OrderBy(x => x.Name);

			var grantablePermissionSetsList = grantablePermissionSets
				.Select(x => new SelectListItem
				{
					Text = x.Name,
					Value = x.Id.ToString()
				});
			return grantablePermissionSetsList;
		}

		[HttpGet]
		public PartialViewResult Credential(Guid id, string comment = null)
		{
			var dc = CurrentDataContext;
			var cred = _bl.ReadCredential(dc, id);

			// The panel opens only if the user can grant, can set block inheritance or can view
			// security; if only viewing is allowed, ViewOnly below is true and the view is
			// read-only.
			if (!cred.HasAnyGrantPermission && !cred.HasSetBlockInheritanceAccess &&  !cred.HasViewSecurityAccess)
				return PartialView("_ErrorPartial");

			// Credential and Group fill this model in the same way; they differ only in whether a
			// credential or a group is read and in IsCredGroup.
			var vm = new VMCredentialSecurity
						 {
							 PermissionChoices = PopulatePermissionSetChoices(dc, id),
							 UserChoices = DropdownHelper.UserChoices(dc),
							 RoleChoices = DropdownHelper.RoleChoices(dc),
							 CredentialObjectId = cred.Id,
							 Name = cred.Name,
							 PermissionInheritanceBlocked = cred.PermissionInheritanceBlocked,
							 HasBlockPermissionInheritancePermission = _securityBusinessLayer.CanBlockPermissionInheritance(dc, id),
							 BlockPermissionInheritanceAllowed = _securityBusinessLayer.BlockPermissionInheritanceAllowed(dc, id),
							 CanReverseBlockInheritance = _securityBusinessLayer.CanReverseBlockInheritance(dc, id),
							 MakeInheritedPermissionsExplicit = true,
							 IsCredGroup = false,
							 CommentRequired = _bl.IsCommentRequired(dc, id, "GrantPermissions"),
							 ViewOnly = !cred.HasAnyGrantPermission && !cred.HasSetBlockInheritanceAccess && cred.HasViewSecurityAccess

						 };
			return PartialView("CredentialObject", vm);
		}

		[HttpGet]
		public PartialViewResult Group(Guid id)
		{
			var dc = CurrentDataContext;
			var group = _bl.ReadCredentialGroup(dc, id, 0);
			if (!group.HasAnyGrantPermission && !group.HasSetBlockInheritanceAccess && !group.HasViewSecurityAccess)
				return PartialView("_ErrorPartial");
			var vm = new VMCredentialSecurity
						 {
							 PermissionChoices = PopulatePermissionSetChoices(dc, id),
							 UserChoices = DropdownHelper.UserChoices(dc),
							 RoleChoices = DropdownHelper.RoleChoices(dc),
							 CredentialObjectId = group.Id,
							 Name = group.Name,
							 PermissionInheritanceBlocked = group.PermissionInheritanceBlocked,
							 HasBlockPermissionInheritancePermission = _securityBusinessLayer.CanBlockPermissionInheritance(dc, id),
							 BlockPermissionInheritanceAllowed = _securityBusinessLayer.BlockPermissionInheritanceAllowed(dc, id),
							 CanReverseBlockInheritance = _securityBusinessLayer.CanReverseBlockInheritance(dc, id),
							 MakeInheritedPermissionsExplicit = true,
							 IsCredGroup = true,
							 CommentRequired = _bl.IsCommentRequired(dc, id, "GrantPermissions"),
							 ViewOnly = !group.HasAnyGrantPermission && !group.HasSetBlockInheritanceAccess && group.HasViewSecurityAccess

						 };
			return PartialView("CredentialObject", vm);
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public JsonResult DeleteAccessRow(Guid id, string comment = null)
		{
			try
			{
				BelriZoDataContext dc = CurrentDataContext;

				_securityBusinessLayer.DeleteAccessRow(dc, id, comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				return Json(new { status = "error", text = BelriZo.Localization.BelriZo_Website_Resources.ErrorWithRequestMessage });
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult Create(Guid? ChosenUser, Guid? ChosenRole, Guid CredentialObjectId, Guid ChosenPermission,
			decimal? roleDayPicker, decimal? roleHourPicker, decimal? userDayPicker, decimal? userHourPicker, string comment = null)
		{
			BelriZoDataContext dc = CurrentDataContext;

			// The expiry starts at the current UTC time and is moved forward by the chosen days
			// and hours; DateTime converts implicitly to DateTimeOffset.
			DateTimeOffset? accessExpiry = DateTime.UtcNow;


			//focus on the daypicker, if its > 0 then adjust expiry
			var dayPicker = roleDayPicker.HasValue && roleDayPicker.Value > 0 ? roleDayPicker.Value : (userDayPicker.HasValue && userDayPicker.Value > 0 ? userDayPicker.Value : 0);
			// Role pickers win over user pickers when positive, and null or non-positive values
			// count as 0; for example, role 0 days, user 2 days, role null hours and user 5 hours
			// give 2 days and 5 hours.
			var hourPicker = roleHourPicker.HasValue && roleHourPicker.Value > 0 ? roleHourPicker.Value : (userHourPicker.HasValue && userHourPicker.Value > 0 ? userHourPicker.Value : 0);

			// With no positive days or hours the row gets no expiry (null) instead of expiring
			// now.
			if (dayPicker <= 0 && hourPicker <= 0)
			{
				accessExpiry = null;
			}

			if (accessExpiry != null)
			{
				accessExpiry = accessExpiry.Value.AddDays((Double)dayPicker);
				accessExpiry = accessExpiry.Value.AddHours((Double)hourPicker);
			}

			// ChosenUser and ChosenRole are passed as given; either may be null.
			var accessRow = new AccessRow()
			{
				CredentialObjectId = CredentialObjectId,
				PermissionSetId = ChosenPermission,
				UserId = ChosenUser,
				RoleId = ChosenRole,
				AccessExpiry = accessExpiry
			};
			try
			{
				_securityBusinessLayer.CreateAccessRow(dc, accessRow, comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultException e)
			{
				// Business faults on create answer with HTTP 403 and carry the fault message in
				// both text and message.
				Response.StatusCode = 403;
				return Json(new { status = "Error", text = e.Message, message = e.Message });
			}
		}

		[HttpPost]
		[ValidateAntiForgeryToken]
		public ActionResult BlockPermissionInheritance(Guid credentialObjectId, bool unblock = false, bool makeInheritedPermissionsExplicit = false, string comment = null)
		{
			try
			{
				BelriZoDataContext dc = CurrentDataContext;


				_securityBusinessLayer.BlockPermissionInheritance(dc, credentialObjectId, unblock, makeInheritedPermissionsExplicit, comment);
				return Json(new { status = "success" });
			}
			catch (BLFaultException e)
			{
				// Unlike Create, a fault here keeps the default status code and reports the error
				// only inside the JSON.
				return Json(new { status = "Error: " + e.Message, text = e.Message });
			}
		}
	}
}
