/*
 * Runs the admin enrollment report. Index shows summary figures, Select feeds the grid with
 * per-user enrollment rows, and SendEmails mails reminders to the selected users. SendEmails then
 * redirects back to Index with a success, alert or error message. Email addresses come from the
 * self-serve reset layer, and sending goes through the reminder email service with a link to the
 * root-area Answer page.
 */
using Pleasant.Extensions;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Web.Mvc;
    using Business;
    using Business.Reports.EnrollmentReport;
    using Business.SelfServePasswordReset;
    using Business.SelfServePasswordReset.Emails;
    using Website.Controllers;
    using Kendo.Mvc;
    using Kendo.Mvc.Extensions;
    using Kendo.Mvc.UI;
    using Localization;
    using Pleasant.Web.Mvc.Attributes;

    [Permission("E76ED395-3327-4CE5-95C4-B971572CA0B4")]
    public class EnrollmentReportController : BelriZoControllerBase
    {
        private readonly ISelfServeResetBusinessLayer _ssrbl;
        private readonly IEnrollmentReportBusinessLayer _erbl;
        private readonly IEnrollmentReminderEmailService _eres;

        public EnrollmentReportController(IEnrollmentReportBusinessLayer enrollmentReportBusinessLayer,
            IEnrollmentReminderEmailService emailSender, ISelfServeResetBusinessLayer ssrbl)
        {
            _ssrbl = ssrbl;
            _eres = emailSender;
            _erbl = enrollmentReportBusinessLayer;
        }

        [HttpPost]
        public ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            // The grid's paging, sorting and filtering are applied to the enrollment rows by
            // ToDataSourceResult.
            return Json(_erbl.GetUserEnrollmentInfo(CurrentDataContext).ToDataSourceResult(request));
        }

        public ActionResult Index()
        {
            EnrollmentReportInfo report = _erbl.GetEnrollmentReportInfo(CurrentDataContext);

            return View(report);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult SendEmails(List<string> users)
        {
            // A null list means no users were posted; the user is alerted and nothing is sent.
            if (users == null)
            {
                AlertMessenger.Alert(BelriZo_Website_Resources.ReportEnrollmentNoSelected);
                return RedirectToAction("Index");
            }

            // Each selected user is looked up, and users with no email are dropped without notice,
            // so the list can be shorter than the selection, or even empty, and is still passed to
            // Send.
            List<string> emails = users.Select(user => _ssrbl.GetUserOrResetUser(user).Email)
                .Where(email => !string.IsNullOrEmpty(email))
                .ToList();

            string answerUrl = Request.Url.Scheme + "://" + Request.Url.Host + ":" + Request.Url.Port 
                + Url.Action("Index", "Answer", new { area = "" });

            // A false result is always reported as an SMTP error.
            bool success = _eres.Send(CurrentDataContext, emails, answerUrl);

            if (success)
            {
                AlertMessenger.Success(BelriZo_Website_Resources.ReportEnrollmentReminderSent);
            }
            else
            {
               AlertMessenger.Error(BelriZo_Website_Resources.ReportEnrollmentSmtpError);
            }

            return RedirectToAction("Index");
        }
    }
}
