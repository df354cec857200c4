/*
 * Report of one user's credential accesses over a date range. Index only puts the query values
 * into the view model. Select then queries the business layer and hands the rows to the grid
 * through ToDataSourceResult.
 */
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Reports.PasswordReports;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Pleasant.Extensions;
using BelriZo.Website.Helpers;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("D399B5C0-2919-49D1-8D80-B898C191B329")]
    public class PasswordAccessReportController : BelriZoControllerBase
    {
        private readonly IPasswordReportsBusinessLayer passwordReportsBusinessLayer;

        public PasswordAccessReportController(IPasswordReportsBusinessLayer passwordReportBusinessLayer)
        {
            passwordReportsBusinessLayer = passwordReportBusinessLayer;
        }

        public ActionResult Index([DTO] DateTimeOffset? start, [DTO] DateTimeOffset? end, string username = null)
        {
            var vm = new VMPasswordAccessReport
            {
                Username = username,
                Start = start,
                End = end
            };

            return View(vm);
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, string accessUsername, DateTimeOffset? accessStart, DateTimeOffset? accessEnd = null, GridCommand command = null)
        {
            var dataContext = CurrentDataContext;

            // With no user, the empty-GUID string, or no start date, no data is returned at all,
            // not even an empty JSON set.
            if (string.IsNullOrEmpty(accessUsername) || accessUsername == Guid.Empty.ToString() || !accessStart.HasValue)
                return new EmptyResult();

            // The range runs from the start of the start's local day to the start of the day after
            // the end, or after now if no end is given, so the end day is included. For example,
            // start on day 3 and end on day 5 give 00:00 of day 3 up to 00:00 of day 6.
            IEnumerable<PasswordAccessReportInfo> accesses = passwordReportsBusinessLayer.GetCredentialsAccess(dataContext, accessUsername, accessStart.Value.ToDtzLocal().StartOfDay, (accessEnd.HasValue ? accessEnd.Value.ToDtzLocal() : Pleasant.Core.Dtz.NowAndHere).AddCalendarDays(1).StartOfDay);

            return Json(accesses.ToDataSourceResult(request));
        }
    }
}
