/*
 * Backs the admin grid of configuration rules that apply to individual users, with the same read,
 * insert, update and delete flow as the role-rule grid. Only the read query and the view model
 * type, VMConfigRuleUser, differ. Creates, updates and deletes go through the shared config-rule
 * methods of the business layer. Business-layer faults are caught and returned to the grid as
 * model state errors.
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
    public class ConfigUserRulesGridController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IBelriZoDataContextProvider _contextProvider;

        public ConfigUserRulesGridController(IBelriZoBusinessLayer bl, IBelriZoDataContextProvider contextProvider)
        {
            _bl = bl;
            _contextProvider = contextProvider;
        }

        [HttpPost]
        public virtual ActionResult Select([DataSourceRequest] DataSourceRequest request, GridCommand command = null)
        {
            var dataContext = CurrentDataContext;
            // The full list of user rules is read and wrapped, and then ToDataSourceResult applies
            // the grid's paging, sorting and filtering.
            var result = _bl.ReadConfigRulesForUsers(dataContext).Select(cr => new VMConfigRuleUser(cr)).ToDataSourceResult(request);
            return Json(result);
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Insert([DataSourceRequest] DataSourceRequest request, VMConfigRuleUser vm)
        {
            // Id is taken out of ModelState so that the still-unassigned Id of a new row cannot
            // make the insert invalid.
            ModelState.Remove("Id");

            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;

                var model = vm.ToBusinessObject();

                try
                {
                    // The Id returned by the create call is written back into the view model, so
                    // the echoed row carries the new Id.
                    vm.Id = _bl.CreateConfigRule(dataContext, model);
                }
                catch (BLFaultException ex)
                {
                    ModelState.AddModelError("", ex.Message);
                }
            }

            // The row is echoed with ModelState, so the grid receives either the new Id or the
            // fault message.
            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Update([DataSourceRequest] DataSourceRequest request, VMConfigRuleUser vm)
        {
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                var model = vm.ToBusinessObject();

                try
                {
                    // Update goes through the same call the role grid uses; the view model only
                    // decides what ToBusinessObject builds.
                    _bl.UpdateConfigRule(dataContext, model);
                }
                catch (BLFaultException ex)
                {
                    ModelState.AddModelError("", ex.Message);
                }
            }

            return Json(new[] { vm }.ToDataSourceResult(request, ModelState));
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        public ActionResult Delete([DataSourceRequest] DataSourceRequest request, VMConfigRuleUser vm)
        {
            if (ModelState.IsValid)
            {
                var dataContext = CurrentDataContext;
                try
                {
                    // Deletion is by Id alone, through the same method the role grid uses.
                    _bl.DeleteConfigRule(dataContext, vm.Id);
                }
                catch (BLFaultException ex)
                {
                    ModelState.AddModelError("", ex.Message);
                }
            }

            return Json(ModelState.ToDataSourceResult());
        }
    }
}
