/*
 * Renders the admin role report page. The model comes from the role report business layer, queried
 * with the provider's current data context, and goes straight to the view with no further
 * filtering or checks.
 */
using BelriZo.Business;
using BelriZo.Business.Reports.RoleReport;
using BelriZo.Website.Controllers;
using Pleasant.Web.Mvc.Attributes;
using System.Web.Mvc;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    using System;

    [Permission("3C57B4A4-EACF-499B-8A0D-9A88ABBDD9D9")]
    public class RoleReportController : BelriZoControllerBase
    {
        private readonly IRoleReportBusinessLayer _rrbl;
        private readonly IBelriZoDataContextProvider _contextProvider;

        public RoleReportController(IRoleReportBusinessLayer roleReportBusinessLayer, IBelriZoDataContextProvider contextProvider)
        {
            _rrbl = roleReportBusinessLayer;
            _contextProvider = contextProvider;
        }

        public ActionResult Index()
        {
            var model = _rrbl.GetRoleReportInfo(_contextProvider.Current);
            return View(model);
        }
    }
}
