/*
 * Serves an admin report of access per role: a Kendo grid of role access counts and a drill-down
 * tree for one role. The grid reads VMRoleAccessCount rows from the ambient repository, while the
 * drill-down opens its own DataScope and asks the access level tree builder for the selected
 * role's tree.
 */
using System;
using System.Web.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ViewModel;

namespace BelriZo.Website.Areas.Admin.Controllers
{
    [Permission("83AF6B2D-C20F-4B1B-9B28-F794DB53F816")]
    public class RoleAccessReportController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IAccessLevelTreeBuilder _accessLevelTreeBuilder;
        private readonly IBelriZoDataContextProvider _contextProvider;

        public RoleAccessReportController(IBelriZoBusinessLayer belriZoBusinessLayer,
            IAccessLevelTreeBuilder accessLevelTreeBuilder,
            IBelriZoDataContextProvider contextProvider)
        {
            _bl = belriZoBusinessLayer;
            _accessLevelTreeBuilder = accessLevelTreeBuilder;
            _contextProvider = contextProvider;
        }

        public ActionResult Index()
        {
            return View();

        }

        [HttpPost]
        [ReadTransaction]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request)
        {
            // No scope is opened here; the query reads DataScope.CurrentRepository under the
            // ReadTransaction attribute, with null as the second argument.
            var result = VMRoleAccessCount.Query(DataScope.CurrentRepository, null).ToDataSourceResult(request);
            return Json(result);
        }
        

        public ActionResult ViewReport(Guid? id)
        {
            // Without a role id there is nothing to build, so the user goes back to the grid.
            if (!id.HasValue)
            {
                return RedirectToAction("Index");
            }

            // Any exception while building the tree redirects to Index, so the user sees the list
            // again instead of an error page.
            try
            {
                using (var scope = new DataScope())
                {
                    var context = CurrentDataContext;

                    var vmRoleAccessTree = _accessLevelTreeBuilder.BuildForRole(context, scope.Repository, id.Value);                    

                    return View(vmRoleAccessTree);
                }
            }
            catch (Exception)
            {
                return RedirectToAction("Index");
            }
        }
    }
}
