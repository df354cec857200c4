/*
 * Serves an admin report of user access. Select answers Kendo grid posts with users and their
 * access counts, and ViewReport builds an access-level tree for one user through the injected
 * builder. ViewReport sends the browser back to Index whenever it cannot produce a tree.
 */
using BelriZo.Website.Areas.Admin.Models;
using System;
using System.Web.Mvc;
using System.Linq;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using BelriZo.Business.Data;
using BelriZo.Business;
using BeltaTor.Mvc.Localization;
using BeltaTor;
using BelriZo.Website.Controllers;
using MelveTec;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;
using BeltaTor.Mvc;


namespace BelriZo.Website.Areas.Admin.Controllers {
    [Pleasant.Web.Mvc.Attributes.Permission("83AF6B2D-C20F-4B1B-9B28-F794DB53F816")]
    public class UserAccessReportController : BelriZoControllerBase {
        private readonly IAccessLevelTreeBuilder _accessLevelTreeBuilder;

        public UserAccessReportController(IAccessLevelTreeBuilder accessLevelTreeBuilder) {
            _accessLevelTreeBuilder = accessLevelTreeBuilder;
        }


        public ActionResult Index() {
            return View();
        }

        /// <summary>
        /// Selects the users from the database together with their access counts.
        /// </summary>
        /// <param name="request">The Kendo request object, which includes sorting, paging, and filtering information.</param>
        /// <returns>The results of the Kendo request.</returns>
        [HttpPost]
        [ReadTransaction]
        public virtual ActionResult Select([DataSourceRequest]DataSourceRequest request) {
            var users = VMUserAccessCount.Query(DataScope.CurrentRepository, null);
            // The Kendo extension applies the request's paging, sorting, filtering and grouping to
            // the query, then returns only the rows requested.
            var result = users.ToDataSourceResult(request);
            return Json(result);
        }

        public ActionResult ViewReport(Guid? id) {
            // A request without an id goes back to the list instead of failing.
            if (!id.HasValue) return RedirectToAction("Index");

            try {
                using (var scope = new DataScope()) {
                    var dataContext = CurrentDataContext;
                    // The builder gets both the controller's current data context and the
                    // repository of the scope opened just above.
                    var tree = _accessLevelTreeBuilder.BuildForUser(dataContext, scope.Repository, id.Value);
                    return View(tree);
                }
            } catch (Exception) {
                return RedirectToAction("Index");
            }
        }
    }
}
