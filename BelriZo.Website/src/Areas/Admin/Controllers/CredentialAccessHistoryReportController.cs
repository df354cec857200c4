using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Reports.CredentialAccessReport;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using BelriZo.Website.Helpers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// Who fetched an entry's password (or synchronised it offline) and when: the entry is picked from the folders,
    /// one level at a time, then the report is shown for a duration.
    /// </summary>
    [Permission("A4A13E12-5B82-4F8F-97C2-7ACC3074F479")]
    public class CredentialAccessHistoryReportController : BelriZoControllerBase
    {
        private readonly ICredentialAccessReportBusinessLayer _credentialAccessReportBusinessLayer;

        public CredentialAccessHistoryReportController(ICredentialAccessReportBusinessLayer credentialAccessReportBusinessLayer)
        {
            _credentialAccessReportBusinessLayer = credentialAccessReportBusinessLayer;
        }

        /// <summary>
        /// The folders and entries in a folder (the root when none is given); an entry has no HasChildren.
        /// </summary>
        public ActionResult Index(Guid? id)
        {
            var context = CurrentDataContext;
            var folderId = id ?? _credentialAccessReportBusinessLayer.ReadNextCredentialAccessLevel(context, null).Single().Id;
            return View(_credentialAccessReportBusinessLayer.ReadNextCredentialAccessLevel(context, folderId));
        }

        public ActionResult ShowReport(Guid credentialId, CredentialAccessDuration duration = CredentialAccessDuration.LastMonth, [DTO] DateTimeOffset? startDate = null, [DTO] DateTimeOffset? endDate = null)
        {
            var vm = new VMCredentialAccessReport { CredentialId = credentialId, Duration = duration };
            vm.StartDate = startDate ?? vm.StartDate;
            vm.EndDate = endDate ?? vm.EndDate;
            return View(vm);
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, Guid credentialId, CredentialAccessDuration duration, DateTimeOffset startDate, DateTimeOffset endDate)
        {
            return Json(_credentialAccessReportBusinessLayer.GenerateReport(CurrentDataContext, credentialId, duration, startDate, endDate).ToDataSourceResult(request));
        }
    }
}
