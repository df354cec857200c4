using System.Linq;
using System.Web.Mvc;
using BelriZo.Business.Data;
using BelriZo.Business.Reports.LoadReport;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The server's load: users, roles, folders and entries, the audit log and its averages over the last 30 days,
    /// the attached files, and the latest errors logged.
    /// </summary>
    [Permission("749FB9C1-C791-4AFF-8E77-AA517BA080E6")]
    public class LoadReportController : BelriZoControllerBase
    {
        private readonly ILoadReportBusinessLayer _loadReportBusinessLayer;

        public LoadReportController(ILoadReportBusinessLayer loadReportBusinessLayer)
        {
            _loadReportBusinessLayer = loadReportBusinessLayer;
        }

        public ActionResult Index()
        {
            var context = CurrentDataContext;
            var bl = _loadReportBusinessLayer;
            // Every figure is a separate business-layer call on the same context. The first 30-day
            // average passes null where the other five each pass one event identifier. Errors are
            // read without the context, and only the latest five are kept. The 30-day window and
            // the count of five appear in the property names and in the page, so any change to
            // them must be made in both places.
            return View(new VMLoadReport
            {
                NumberOfUsers = bl.GetUsersCount(context),
                NumberOfRoles = bl.GetRolesCount(context),
                NumberOfFolders = bl.GetFoldersCount(context),
                NumberOfCredentials = bl.GetCredentialsCount(context),
                AvgFolderPerUser = bl.GetAverageNumberOfFoldersPerUser(context),
                AvgCredentialPerUser = bl.GetAverageNumberOfCredentialsPerUser(context),
                NumberOfAuditEvents = bl.GetNumberOfAuditEvents(context),
                DateOfFirstAuditEvent = bl.GetDateOfFirstAuditEvent(context),
                AvgCredentialAccessInLast30Days = bl.GetAverageCredentialAccessPerDay(context, 30, null),
                AvgCredentialFetchedInLast30Days = bl.GetAverageCredentialAccessPerDay(context, 30, AuditEventBase.PasswordFetchedIdentifier),
                AvgCredentialCreatedInLast30Days = bl.GetAverageCredentialAccessPerDay(context, 30, AuditEventBase.CredentialCreatedIdentifier),
                AvgCredentialUpdatedInLast30Days = bl.GetAverageCredentialAccessPerDay(context, 30, AuditEventBase.CredentialUpdatedIdentifier),
                AvgCredentialDeletedInLast30Days = bl.GetAverageCredentialAccessPerDay(context, 30, AuditEventBase.CredentialDeletedIdentifier),
                AvgCredentialMovedInLast30Days = bl.GetAverageCredentialAccessPerDay(context, 30, AuditEventBase.CredentialMovedIdentifier),
                NumberOfAttachedFiles = bl.GetNumberOfAttachedFiles(context),
                SizeOfAttachedFiles = bl.GetSizeOfAttachedFiles(context),
                NumberOfProxyCredentialAccesses = bl.GetNumberOfProxyCredentialEvents(context),
                LatestErrors = bl.GetLastNError(5).Select(x => new VMErrorLogDB(x)).ToList()
            });
        }
    }
}
