/*
 * Shows and edits the global user policy options. Each action opens a data scope that inherits the
 * IUserOptions repository source and reads the single options instance through GetInstance. The
 * GET actions wrap it in a Detail or an Edit view model. The POST saves a valid model in a
 * transaction, raises a success alert and redirects. An invalid model is redisplayed after its
 * display fields are refreshed.
 */
using System.Web.Mvc;
using BelriZo.Business;
using Pleasant.Web.Mvc;
using MelveTec;
using System;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Extensions;
using BeltaTor.Mvc.Localization;
using BelriZo.Website.Controllers;
using BelriZo.Website.Areas.Admin.Models;
using BelriZo.Business.Data;
using BeltaTor.Mvc;


namespace BelriZo.Website.Areas.Admin.Controllers {
    [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
    public class UserOptionsController : BelriZoControllerBase {
        private readonly IBelriZoBusinessLayer _belriZoBusinessLayer;

        public UserOptionsController(IBelriZoBusinessLayer belriZoBusinessLayer) {
            _belriZoBusinessLayer = belriZoBusinessLayer;
        }

        [HttpGet]
        [Route("Users/Policies")]
        public ActionResult Index() {
            // Unlike GlobalOptions, this read uses a plain DataScope rather than a
            // read-transaction scope.
            using (new DataScope(RepoSource.Inherit<IUserOptions>())) {
                var options = Business.Data.UserOptions.GetInstance();
                return View("~/Areas/Admin/Views/UserOptions/Index.cshtml", VMOptionsPlusReset_Detail.FromModel(options));
            }
        }

        [Route("Users/Policies/Global")]
        [HttpGet]
        public ActionResult GlobalOptions() {
            using (new ReadTransactionDataScope(RepoSource.Inherit<IUserOptions>())) {
                var options = Business.Data.UserOptions.GetInstance();
                return View("~/Areas/Admin/Views/UserOptions/GlobalOptions.cshtml", VMOptionsPlusReset_Edit.FromModel(options));
            }
        }

        [ValidateAntiForgeryToken]
        [Route("Users/Policies/Global")]
        [HttpPost]
        public ActionResult GlobalOptions(VMOptionsPlusReset_Edit vm) {
            // Validation decides between a write transaction and a read-only refresh of the form.
            if (ModelState.IsValid) {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserOptions>())) {
                    vm.SaveAndFlushToDatabase(scope.Repository);
                    AlertMessenger.Success(BeltaTor_Mvc_Resources.GlobalSettingsUpdated);
                    // The scope is completed only after both the save and the alert call return.
                    // An exception in either skips Complete.
                    scope.Complete();
                    // The redirect targets the Policies controller in the Users area, not an
                    // action of this controller.
                    return RedirectToAction("Index", "Policies", new { area = "Users" });
                }
            } else {
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserOptions>())) {
                    // Display fields are reloaded from the repository, so the redisplayed form
                    // shows current values beside the submitted edits and validation errors.
                    vm.RefreshDisplayFields(scope.Repository);
                    return View("~/Areas/Admin/Views/UserOptions/GlobalOptions.cshtml", vm);
                }
            }
        }
    }
}
