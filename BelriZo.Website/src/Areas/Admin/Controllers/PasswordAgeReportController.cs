using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Reports.PasswordReports;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The entries whose passwords the user may see and that have kept their password for a number of days or more.
    /// </summary>
    [Permission("508F586A-9B95-469C-AD9A-C7088AD8118E")]
    public class PasswordAgeReportController : BelriZoControllerBase
    {
        private readonly IPasswordReportsBusinessLayer _passwordReportsBusinessLayer;

        public PasswordAgeReportController(IPasswordReportsBusinessLayer passwordReportsBusinessLayer)
        {
            _passwordReportsBusinessLayer = passwordReportsBusinessLayer;
        }

        public ActionResult Index(int? agePicker)
        {
            var vm = new VMPasswordAgeReport();
            // Without a picker value DaysOld keeps the view model's default.
            if (agePicker.HasValue)
                vm.DaysOld = agePicker;
            return View(vm);
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, int daysOld)
        {
            // daysOld is passed on as posted. The grid's paging and sorting are applied to the
            // rows that come back.
            return Json(_passwordReportsBusinessLayer.GetCredentialsAge(CurrentDataContext, daysOld).ToDataSourceResult(request));
        }
    }
}
