using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Reports.PasswordStrengthReport;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    /// <summary>
    /// The entries whose passwords the user may see and whose strength is at most a value, expired ones if asked.
    /// </summary>
    [Permission("65E37C1C-261C-41BF-BD1D-DE3B512611A1")]
    public class PasswordStrengthReportController : BelriZoControllerBase
    {
        private readonly IPasswordStrengthReportBusinessLayer _passwordStrengthReportBusinessLayer;

        public PasswordStrengthReportController(IPasswordStrengthReportBusinessLayer passwordStrengthReportBusinessLayer)
        {
            _passwordStrengthReportBusinessLayer = passwordStrengthReportBusinessLayer;
        }

        public ActionResult Index(int? strength, bool showExpired = false)
        {
            // The arguments only pre-fill the form. The grid loads its rows through Select.
            return View(new VMPasswordStrengthReport(strength, showExpired));
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, int strength, bool showExpired)
        {
            // Each result pairs an entry (Key) with its strength (Value). The projection flattens
            // each pair into one grid row.
            var rows = from x in _passwordStrengthReportBusinessLayer.StrengthReportGetCredentials(CurrentDataContext, showExpired, strength)
                       select new { x.Key.Path, x.Key.Name, x.Key.Username, Strength = x.Value.NumericalStrength, x.Value.DescriptiveStrength };
            return Json(rows.ToDataSourceResult(request));
        }
    }
}
