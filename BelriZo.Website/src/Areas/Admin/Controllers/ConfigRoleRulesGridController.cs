/*
 * Backs the admin grid of configuration rules that apply to roles, with JSON endpoints for read,
 * insert, update and delete. Reading uses the role-specific query. Writes go through the same
 * CreateConfigRule, UpdateConfigRule and DeleteConfigRule calls that the user-rule grid uses, with
 * the role view model converted by ToBusinessObject. Business-layer faults become model-level
 * errors in ModelState and are sent back to the grid with the row rather than thrown.
 */
namespace BelriZo.Website.Areas.Admin.Controllers
{
    using System.Linq;
    using System.Web.Mvc;
    using Areas.Admin.Models;
    using Business;
    using Website.Controllers;
    using Kendo.Mvc;
    using Kendo.Mvc.Extensions;
    using Kendo.Mvc.UI;
    using Pleasant.Web.Mvc.Attributes;

    [Permission("CDA531DA-6375-429B-9897-8F0001508585")]
    public class ConfigRoleRulesGridController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IBelriZoDataContextProvider _contextProvider;

        public ConfigRoleRulesGridController(IBelriZoBusinessLayer bl, IBelriZoDataContextProvider contextProvider)
        {
            _bl = bl;
            _contextProvider = contextProvider;
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var dataContext = CurrentDataContext;
            // ToDataSourceResult pages, sorts and filters the wrapped VMConfigRuleRole rows after
            // the full rule list has been read.
            var result = _bl.ReadConfigRulesForRoles(dataContext).Select(cr => new VMConfigRuleRole(cr)).ToDataSourceResult(request);
            return Json(result);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Insert([DataSourceRequest] DataSourceRequest request, VMConfigRuleRole vm)
        {
            // A new row has no Id yet, so any binding or validation entry for Id is removed before
            // IsValid is checked, so that it cannot block the insert.
            ModelState.Remove("Id");

            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;

                var model = vm.ToBusinessObject();

                try
                {
                    // The value returned by the create call becomes the row's Id. If the call
                    // throws, vm.Id keeps whatever was bound from the request.
                    vm.Id = _bl.CreateConfigRule(dataContext, model);
                }
                catch (BLFaultException ex)
                {
                    ModelState.AddModelError("", ex.Message);
                }
            }

            // The submitted row is echoed back with the Id assigned by the create call, so the grid
            // can target the new record in later edits.
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Update([DataSourceRequest] DataSourceRequest request, VMConfigRuleRole vm)
        {
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                var model = vm.ToBusinessObject();

                try
                {
                    _bl.UpdateConfigRule(dataContext, model);
                }
                catch (BLFaultException ex)
                {
                    // The fault text is attached with an empty key, so it shows as a general error
                    // for the row and not against a field.
                    ModelState.AddModelError("", ex.Message);
                }
            }

            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Delete([DataSourceRequest] DataSourceRequest request, VMConfigRuleRole vm)
        {
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                try
                {
                    // Only the Id of the posted row is used to delete it; the other posted values
                    // are ignored.
                    _bl.DeleteConfigRule(dataContext, vm.Id);
                }
                catch (BLFaultException ex)
                {
                    ModelState.AddModelError("", ex.Message);
                }
            }

            // The reply holds only model state errors and no data rows.
            return Json(ModelState.ToDataSourceResult());
        }
    }
}
