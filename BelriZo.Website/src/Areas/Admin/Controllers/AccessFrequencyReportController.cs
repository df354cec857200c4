/*
 * Serves an admin report of how often each user accessed the system within a date range. Index
 * builds the start/end model that the view shows. The view posts that range back to Select, which
 * asks the business layer for per-user rows and wraps each in a view model. Kendo then applies the
 * grid request's paging, sorting and filtering before the result goes back as JSON.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Reports.AccessFrequencyReport;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using BelriZo.Website.Helpers;
using Pleasant.Core;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("0C29942A-7418-46D8-A2CA-C73B086D7EC2")]
    public class AccessFrequencyReportController : BelriZoControllerBase
    {
        private readonly IAccessFrequencyReportBusinessLayer _accessFrequencyReportBusinessLayer;

        public AccessFrequencyReportController(IAccessFrequencyReportBusinessLayer accessFrequencyReportBusinessLayer)
        {
            _accessFrequencyReportBusinessLayer = accessFrequencyReportBusinessLayer;
        }

        public ActionResult Index([DTO]DateTimeOffset? datePickerStart, [DTO]DateTimeOffset? datePickerEnd)
        {
            var model = new VMDateTimeStartEnd();
            // With no start picked, the range begins one month before now; with no end picked, it
            // ends now.
            model.TimeStart = datePickerStart.HasValue ? datePickerStart.Value : DateTimeOffset.Now.AddMonths(-1);
            model.TimeEnd = datePickerEnd.HasValue ? datePickerEnd.Value : DateTimeOffset.Now;
            model.TimeStart = new Dtz(model.TimeStart).StartOfDay.DTO;
            // Widens the end to the minute before the next day starts, so a pick at 09:00 on 10
            // March becomes 23:59 on 10 March, covering the whole chosen day.
            model.TimeEnd = new Dtz(model.TimeEnd).StartOfDay.AddCalendarDays(1).AddCalendarMinutes(-1).DTO;
            return View(model);
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest]DataSourceRequest request,
            DateTimeOffset timeStart, DateTimeOffset timeEnd,
            GridCommand command = null)
        {
            var userRows = 
                from x in _accessFrequencyReportBusinessLayer.GetUsersAccessFrequency(CurrentDataContext, timeStart, timeEnd)
                select new VMUserAccessFrequency(x);

            // ToDataSourceResult applies the grid's paging, sorting and filtering to the projected
            // rows.
            DataSourceResult result = userRows.ToDataSourceResult(request);
            return Json(result);
        }
    }
}
