using System.Text;
using System.Web.Mvc;
using BelriZo.Business.Reports.AllAccessReport;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// Every access that users have below a folder (the root by default), in the columns chosen, as a CSV file.
    /// </summary>
    [Permission("B2D1783C-74AF-453D-A9F8-51F6146B433E")]
    public class AllAccessReportController : BelriZoControllerBase
    {
        private readonly IAllAccessReportBusinessLayer _allAccessReportBusinessLayer;
        private readonly IDatabaseEngineRegistry _registry;

        public AllAccessReportController(IAllAccessReportBusinessLayer allAccessReportBusinessLayer, IDatabaseEngineRegistry registry)
        {
            _allAccessReportBusinessLayer = allAccessReportBusinessLayer;
            _registry = registry;
        }

        public ActionResult Index()
        {
            // The form starts at the root folder with all four columns ticked.
            return View(new VMAllAccessReport
            {
                StartingFolderId = _allAccessReportBusinessLayer.ReadRootId(CurrentDataContext),
                ShowCredObjName = true,
                ShowUserName = true,
                ShowAccessLevelName = true,
                ShowAccessExpiry = true
            });
        }

        [HttpPost, ValidateAntiForgeryToken]
        public ActionResult Index(VMAllAccessReport vm)
        {
            // The columns come from the form's ticked boxes, and the report starts at the folder
            // posted.
            var report = _allAccessReportBusinessLayer.GenerateReport(CurrentDataContext, _registry, vm.StartingFolderId, vm.GetColumnsEnum());
            // The CSV text is sent as UTF-8 without a byte order mark, since GetBytes writes none.
            return File(Encoding.UTF8.GetBytes(report), "text/csv", "all_access_report.csv");
        }
    }
}
