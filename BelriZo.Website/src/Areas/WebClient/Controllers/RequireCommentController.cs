/*
 * Manages rules that require a comment on a folder or credential. It renders the rule editor
 * partial, lists existing rules for a Kendo grid, and creates or deletes rules through the
 * business layer on the request's current data context. Create and CredentialObject first resolve
 * the id as a credential group; when the business layer rejects it as an invalid argument, they
 * read it as a single credential. Invalid-argument faults on delete and business faults on create
 * come back as JSON objects with an error field instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Async;
using System.Web.Mvc.Ajax;
using System.Web.Mvc.Html;
using Pleasant.Web.Mvc.ControllerBases;

using BelriZo.Business;
using BelriZo.Business.Security;
using BelriZo.Localization;
using Pleasant.Web.Mvc.Attributes;
using BelriZo.Website.Areas.WebClient.Helpers;
using BelriZo.Website.Areas.WebClient.Models;
using BelriZo.Website.Areas.WebClient.Models.RequireComment;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;

namespace BelriZo.Website.Areas.WebClient.Controllers
{
    [PermitAuthenticatedUsers]
    public class RequireCommentController : Controller
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly ISecurityBusinessLayer _sbl;
        private readonly IBelriZoDataContextProvider _contextProvider;

        public RequireCommentController(IBelriZoBusinessLayer bl, ISecurityBusinessLayer securityBusinessLayer, IBelriZoDataContextProvider contextProvider)
        {
            _bl = bl;
            _sbl = securityBusinessLayer;
            _contextProvider = contextProvider;
        }

        private Guid CredentialObjectId
        {
            // Parsed from the request's Id value on each access; in Select this is the same value
            // bound to the id parameter. A missing or malformed Id throws.
            get{ return new Guid(ValueProvider.GetValue("Id").AttemptedValue); }
        }

        private IEnumerable<SelectListItem> CommentTriggerChoices(BelriZoDataContext dc)
        {
            // Sorts the triggers by name and turns them into dropdown items whose value is the
            // trigger id as text. The query is deferred until the items are enumerated.
            var orderedList =
                from c in _bl.ReadCommentTriggers(dc).OrderBy(x => x.Name)
                select new SelectListItem { Text = c.Name, Value = c.Id.ToString() };

            return orderedList;
        }

        [ValidateAntiForgeryToken, HttpPost]
        public JsonResult DeleteRequireCommentRow(Guid id, string comment = null)
        {
			// Only invalid-argument faults become an error reply, and both the success and the
			// error reply go out with the default status code.
			try
			{
                BelriZoDataContext dc = _contextProvider.Current;
                _bl.DeleteRequireComment(dc, id, comment);
				return Json(new { success = "success" });
			}
			catch (BLFaultExceptionInvalidArgument)
			{
				return Json(new { error = "error", details = BelriZo_Website_Resources.ErrorWithRequestMessage });
			}
        }

		[HttpPost, ValidateAntiForgeryToken]
        public ActionResult Create(Guid credentialObjectId, Guid ChosenTrigger, string Name, List<Guid> TriggeringRoles, List<Guid> TriggeringUsers, string comment = null)
        {
            BelriZoDataContext dc = _contextProvider.Current;
            CredentialObject cobj;
            // Tries the id as a folder first and, on an invalid-argument fault, as a credential.
            // If the credential read also fails, that exception propagates.
            try
            {
                cobj = _bl.ReadCredentialGroup(dc, credentialObjectId, 0);
            }
            catch(BLFaultExceptionInvalidArgument)
            {
                cobj = _bl.ReadCredential(dc, credentialObjectId);
            }
            // Roles and users are sent as bare ids wrapped in NotificationRole and
            // NotificationUser objects. A null list becomes an empty one, so the business layer
            // always receives non-null collections. The trigger read sits outside the try, so a
            // failure there propagates.
            RequireComment obj = new RequireComment
                                        {
                                            CommentTrigger = _bl.ReadCommentTrigger(dc, ChosenTrigger),
                                            CredentialObject = cobj,
                                            TriggeringRoles = TriggeringRoles != null
                                                                  ? TriggeringRoles.Select(
                                                                        x => new NotificationRole {Id = x}).ToList()
                                                                  : new List<NotificationRole>(),
                                            TriggeringUsers = TriggeringUsers != null
                                                                 ? TriggeringUsers.Select(x => new NotificationUser{Id = x}).ToList()
                                                                 : new List<NotificationUser>()
                                        };
            try
            {
                _bl.CreateRequireComment(dc, obj, comment);
                
                return Json(new { success = "success" });
            }
			catch (BLFaultException ex)
            {
                // Business-rule faults are returned as 403 along with the exception message.
                Response.StatusCode = 403;
                return Json(new { error = "Error", details = BelriZo_Website_Resources.ErrorWithRequestMessage, message = ex.Message });
            }
        }

		public virtual ActionResult Select([DataSourceRequest]DataSourceRequest request, Guid id, GridCommand command = null)
		{
		    BelriZoDataContext dc = _contextProvider.Current;
		    // A null result from the business layer counts as no rules. Rows are sorted by trigger
		    // name before ToDataSourceResult applies the request's paging and sorting.
		    IList<RequireComment> list = _bl.ReadRequireCommentsByCredentialObject(dc, CredentialObjectId) ?? new List<RequireComment>();
			DataSourceResult result = list.OrderBy(z => z.CommentTrigger.Name).Select(c => new VMRequireComment(c, CredentialObjectId)).ToDataSourceResult(request);

			// AllowGet is needed because MVC refuses to return JSON to a GET request without it.
			return Json(result, JsonRequestBehavior.AllowGet);
		}

		[HttpGet]
        public PartialViewResult CredentialObject(Guid id, string comment = null)
        {
            BelriZoDataContext dc = _contextProvider.Current;
            CredentialObject cobj;
            try
            {
                // Uses the same folder-then-credential fallback as Create, so an id that matches
                // neither propagates the credential read's exception.
                cobj = _bl.ReadCredentialGroup(dc, id, 0);
            }
            catch(BLFaultExceptionInvalidArgument)
            {
                cobj = _bl.ReadCredential(dc, id);
            }
            VMCredentialObjectRequireComment obj = new VMCredentialObjectRequireComment
                                                       {
                                                           CredentialObjectId = id,
                                                           Name = cobj.Name ?? "",
                                                           TriggeringRoleChoices =
                                                               DropdownHelper.RoleChoices(dc),
                                                           TriggeringUserChoices =
                                                               DropdownHelper.UserChoices(dc),
                                                           CommentTriggerChoices = CommentTriggerChoices(dc),
                                                           CommentRequired = _bl.IsCommentRequired(dc, id, "ModifyCommentSettings")
                                                       };
            return PartialView(obj);
        }
    }
}
