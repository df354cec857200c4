/*
 * Renders the admin settings report view with a newly constructed SettingsReport as its model,
 * behind a permission check.
 */
using System.Web.Mvc;
using BelriZo.Business.Reports;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("DB479558-B936-4697-9CEE-90F6FF83C8EB")]
    public class AllSettingsReportController : BelriZoControllerBase
    {
        public ActionResult Index()
        {
            var model = new SettingsReport();
            return View(model);
        }
    }
}
