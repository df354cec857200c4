/*
 * Lets a user create and edit scheduled email report triggers. Index shows a warning when SMTP is
 * disabled. The GET CreateEditTrigger either shows a blank form or loads an existing trigger, and
 * turns away anyone who is not its owner. The POST validates the form against a freshly read user
 * and redisplays it with rebuilt recipient choice lists on failure. Otherwise it converts the view
 * model into ReportEmailParameters and creates or updates the trigger, with its cron expression,
 * on the processing engine.
 */
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Business.Reports.CredentialAccessReport;
using BelriZo.Localization;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Processing;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("B261825E-BAFE-4635-AA2F-9A5F14DBB58D")]
    public partial class ReportSchedulingController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IProcessingEngine _processingEngine;

        public ReportSchedulingController(IBelriZoBusinessLayer bl, IProcessingEngine engine)
        {
            _bl = bl;
            _processingEngine = engine;
        }

        public ActionResult Index()
        {
            var context = CurrentDataContext;
            ViewBag.ActiveUserId = context.ActiveUserId;
            // A disabled SMTP config only raises an alert, and the page is still rendered.
            if (!_bl.ReadSmtpConfig(context).Enabled)
            {
                AlertMessenger.Alert(BelriZo_Website_Resources.ReportSchedulingSmtpWarning);
            }
            return View();
        }

        public ActionResult CreateEditTrigger(Guid? id)
        {
            // A null id means a new trigger: the form's EndDate defaults to the current moment and
            // its StartDate to that same moment one month earlier.
            if (id == null)
            {
                var today = DateTimeOffset.Now;
                return View(new VMReportTrigger
                {
                    RecipientRoleChoices = PopulateRecipientRoleChoices(),
                    RecipientUserChoices = PopulateRecipientUserChoices(),
                    StartDate = today.AddMonths(-1),
                    EndDate = today
                });
            }

            using (new DataScope())
            {
                var context = CurrentDataContext;
                var trigger = _bl.GetReportTrigger(context, id.Value);
                // Only the user stored as the trigger's CurrentUserId may edit it; anyone else
                // gets an error alert and is sent back to Index.
                if (trigger.CurrentUserId != CurrentDataContext.ActiveUserId)
                {
                    AlertMessenger.Error(BelriZo_Website_Resources.ReportScheduleEditError);
                    return RedirectToAction("Index");
                }
                // This builds an absolute URL to Main/Index with id "WebClient", using the
                // request's scheme, and passes it to the view model.
                var baseUrl = Url.Action("Index", "Main", new { id = "WebClient" }, Request.Url.Scheme);
                var vm = new VMReportTrigger(trigger, baseUrl, _bl, context)
                {
                    RecipientRoleChoices = PopulateRecipientRoleChoices(),
                    RecipientUserChoices = PopulateRecipientUserChoices()
                };
                return View(vm);
            }
        }

        [HttpPost]
        public ActionResult CreateEditTrigger(VMReportTrigger vm)
        {
            IUser user = null;

            using (var scope = new DataScope())
            {
                // Re-read the user as perms will be without-cost now that they are bundled in the same dbcontext
                user = scope.Repository.Single<IUser>(CurrentDataContext.CurrentUser.Id);
                var roles = user.DirectRoles.ToList();

                // The custom validation runs before the ModelState check. When it returns errors,
                // they go into ViewBag.Errors and the form is redisplayed without any trigger
                // being created or changed.
                var errors = vm.Validate(user);
                if (errors.Any())
                {
                    ViewBag.Errors = errors;
                    vm.RecipientRoleChoices = PopulateRecipientRoleChoices();
                    vm.RecipientUserChoices = PopulateRecipientUserChoices();
                    return View(vm);
                }
            }

            // This check runs after the scope is closed and, like the branch above, rebuilds the
            // choice lists.
            if (!ModelState.IsValid)
            {
                vm.RecipientRoleChoices = PopulateRecipientRoleChoices();
                vm.RecipientUserChoices = PopulateRecipientUserChoices();
                return View(vm);
            }

            var parms = CreateParameterObject(vm);

            // A ProcessorId of Guid.Empty marks a new trigger; any other value identifies the
            // existing trigger to update.
            if (vm.ProcessorId == Guid.Empty)
            {
                _bl.CreateReportTrigger(CurrentDataContext, parms, vm.CronExpression, _processingEngine);
            }
            else
            {
                using (new DataScope())
                {
                    var existing = _bl.GetReportTrigger(CurrentDataContext, vm.ProcessorId);
                    // The ownership check is repeated on post because ProcessorId comes from the
                    // submitted form, so an id pointing at another user's trigger is rejected here
                    // before any update.
                    if (existing.CurrentUserId != CurrentDataContext.ActiveUserId)
                    {
                        AlertMessenger.Error(BelriZo_Website_Resources.ReportScheduleEditError);
                        return RedirectToAction("Index");
                    }
                }
                _bl.UpdateReportTrigger(CurrentDataContext, vm.ProcessorId, parms, vm.CronExpression, _processingEngine);
            }

            // The redirect goes to the default action of the Admin area's ReportScheduling
            // controller.
            return Redirect(Url.Action("", "ReportScheduling", new { area = "Admin" }));
        }

        private ReportEmailParameters CreateParameterObject(VMReportTrigger vm)
        {
            using (new DataScope())
            {
                // Null recipient lists become empty lists, and Guid.Empty entries are removed; for
                // example, the list {Guid.Empty, g1} becomes {g1}.
                var roles = vm.RecipientRoles != null ? vm.RecipientRoles.Where(g => g != Guid.Empty).ToList() : new List<Guid>();
                var users = vm.RecipientUsers != null ? vm.RecipientUsers.Where(g => g != Guid.Empty).ToList() : new List<Guid>();

                var context = CurrentDataContext;
                var parms = new ReportEmailParameters
                {
                    Type = vm.Type,
                    RecipientRoles = roles,
                    RecipientUsers = users,
                    BaseUrl = String.Format("{0}://{1}:{2}", Request.Url.Scheme, Request.Url.Host, Request.Url.Port),
                    CurrentUserId = context.CurrentUser.Id,
                    ActiveUserName = context.ActiveUserName,
                    IpAddress = context.IpAddress,
                    SessionId = context.SessionId,
                    SessionType = context.SessionType
                };

                // Only the fields for the chosen report type are filled in. A type that matches no
                // case leaves just the common fields set above.
                switch (vm.Type)
                {
                    case ReportType.AccessUsage:
                        // A missing user or role selection is stored as Guid.Empty.
                        parms.UserId = vm.UserId ?? Guid.Empty;
                        break;
                    case ReportType.AccessUsageByRole:
                        parms.RoleId = vm.RoleId ?? Guid.Empty;
                        break;
                    case ReportType.ExpiredPasswords:
                        // The entered number of days is signed by its specifier. For example, 30
                        // with After gives +30, and 30 with any other When value gives -30.
                        parms.DateDaysOffset = vm.PasswordExpiryDateDaysOffset * GetSpecificationMultiplier(vm.PasswordExpirySpecifier);
                        break;
                    case ReportType.PasswordStrength:
                        // Missing numeric inputs become sentinel values: -1 for the strength
                        // threshold and for days old, and 0 for the attachment size.
                        parms.StrengthThreshold = vm.StrengthThreshold ?? -1;
                        parms.ShowExpired = vm.ShowExpired;
                        break;
                    case ReportType.UnusedCredentials:
                        parms.DaysOld = vm.DaysOld ?? -1;
                        break;
                    case ReportType.ReportSize:
                        parms.AttachmentSize = vm.AttachmentSize ?? 0m;
                        break;
                    case ReportType.ReadyToGoPasswords:
                        parms.AuditUsername = vm.PasswordAccessUserName;
                        parms.FromDateDaysOffset =
                            vm.PasswordAccessFromDateDaysOffset * GetSpecificationMultiplier(vm.PasswordAccessFromSpecifier);
                        parms.ToDateDaysOffset =
                            vm.PasswordAccessToDateDaysOffset * GetSpecificationMultiplier(vm.PasswordAccessToSpecifier);
                        break;
                    case ReportType.AccessFrequency:
                        parms.FromDateDaysOffset =
                            vm.AccessFrequencyFromDateDaysOffset * GetSpecificationMultiplier(vm.AccessFrequencyFromSpecifier);
                        parms.ToDateDaysOffset =
                            vm.AccessFrequencyToDateDaysOffset * GetSpecificationMultiplier(vm.AccessFrequencyToSpecifier);
                        break;
                    case ReportType.PermissionMatrix:
                        // For the permission matrix, the starting folder and the selected access
                        // columns are taken from the nested AllAccessVm.
                        parms.StartFolderId = vm.AllAccessVm.StartingFolderId;
                        parms.AccessColumns = vm.AllAccessVm.GetColumnsEnum();
                        break;
                    case ReportType.CredentialAccess:
                        parms.CredentialId = vm.CredentialId;
                        parms.Duration = vm.Duration;
                        // The start and end dates are passed through the chosen Duration's
                        // ToRoundtripStart and ToRoundtripEnd rather than being stored exactly as
                        // entered.
                        parms.StartDate = vm.Duration.ToRoundtripStart(vm.StartDate);
                        parms.EndDate = vm.Duration.ToRoundtripEnd(vm.EndDate);
                        break;
                }

                return parms;
            }
        }

        private static int GetSpecificationMultiplier(VMReportTrigger.When specifier)
        {
            // After maps to +1 and every other When value maps to -1, and the day offsets above
            // are multiplied by this factor.
            return specifier == VMReportTrigger.When.After ? 1 : -1;
        }
    }
}
