using System;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Reports.PasswordReports;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using BelriZo.Website.Helpers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The entries whose passwords the user may see and that are expired by a date.
    /// </summary>
    [Permission("508F586A-9B95-469C-AD9A-C7088AD8118E")]
    public class PasswordExpiryReportController : BelriZoControllerBase
    {
        private readonly IPasswordReportsBusinessLayer _passwordReportsBusinessLayer;

        public PasswordExpiryReportController(IPasswordReportsBusinessLayer passwordReportsBusinessLayer)
        {
            _passwordReportsBusinessLayer = passwordReportsBusinessLayer;
        }

        /// <summary>
        /// The date only fills the form (now when none is given); the grid loads its rows through Select.
        /// </summary>
        public ActionResult Index([DTO] DateTimeOffset? dateTimePicker)
        {
            return View(new VMPasswordExpiryReport { Time = dateTimePicker ?? DateTimeOffset.Now });
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, DateTimeOffset time)
        {
            var rows = from c in _passwordReportsBusinessLayer.GetCredentialsForUserExpiredBy(CurrentDataContext, time)
                       select new { c.Expires, c.Path, c.Name, c.Username, c.Url, c.Notes };
            return Json(rows.ToDataSourceResult(request));
        }
    }
}
