/*
 * An MVC controller for managing user policies, role-to-policy assignments and the global user
 * options. Every action opens a data scope inherited from RepoSource, and read actions keep their
 * query inside that scope until the result has been built. Writes go through PolicyManager inside
 * a transactional scope, and the scope is flushed and completed before a success alert or redirect
 * is issued. Most POST actions pass HandleIdentityAction a work delegate and a fallback delegate
 * that builds the error response. The two grid read queries are virtual hooks for subclasses.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.Policy;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ViewModel;
// ReSharper disable AccessToModifiedClosure

namespace BeltaTor.Mvc.Controllers
{
    /// <summary>
    /// The area, prefix and Permission attributes sit on the class, so they apply to every action
    /// below.
    /// </summary>
    [RouteArea("Users")]
    [Permission("AFA4A4EE-8BD3-4D1B-B6BE-E2FA6F148529")]
    [RoutePrefix("Policies")]
    public class PoliciesController : IdentityControllerBase
    {
        /// <summary>
        /// The private setter means only the constructor assigns the manager.
        /// </summary>
        protected IPolicyManager PolicyManager { get; private set; }

        public PoliciesController(
            IIdentityConfigurationSource identityConfigurationSource,
            IIdentityMvcConfigurationSource mvcConfigurationSource,
            IPolicyManager policyManager
            )
            : base(identityConfigurationSource, mvcConfigurationSource)
        {
            // A missing manager fails at construction instead of on the first write action.
            if (policyManager == null) throw new ArgumentNullException("policyManager");
            PolicyManager = policyManager;
        }

        // GET: Policies
        [HttpGet, OverrideableRoute("")]
        public ActionResult Index()
        {
            // Our call to UserOptions.GetInstance() needs a datascope,
            // so we create one here and inherit it
            using (new DataScope(RepoSource.Inherit<IUserOptions>()))
            {
                var options = UserOptions.GetInstance();
                // The options are read and mapped inside the using block, because GetInstance
                // depends on the ambient scope.
                return View(VMOptions_Detail.FromModel(options));
            }
        }


        [HttpPost, OverrideableRoute("Read")]
        public ActionResult Read([DataSourceRequest]DataSourceRequest request)
        {
            // Invalid grid parameters return the model-state errors in grid format and never touch
            // the repository.
            if (!ModelState.IsValid) return Json(ModelState.ToDataSourceResult());
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                // ToDataSourceResult applies the request's paging, sorting and filtering and
                // enumerates the query here, inside the scope, before the scope is disposed.
                return Json(PolicyReadQuery(scope.Repository, request)
                    .ToDataSourceResult(request));
            }
        }

        /// <summary>
        /// NonAction keeps this overridable hook from being routable. The base version ignores the
        /// request and passes a null filter to the grid query.
        /// </summary>
        [NonAction]
        protected virtual IQueryable PolicyReadQuery(DataRepository repo, DataSourceRequest request)
        {
            return VMPolicy_GridEntry.Query(repo, null);
        }

        // GET: Policies/{ Guid }/Detail
        [HttpGet, OverrideableRoute("{id:guid}/Detail")]
        public ActionResult Detail(Guid id)
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
            {
                var policy = scope.Repository.Single<IUserPolicy>(id);
                var vm = VMPolicy_Detail.FromModel(policy);
                return View(vm);
            }
        }


        // GET: Policies/{ Guid }/Edit
        [HttpGet, OverrideableRoute("{id:guid}/Edit")]
        public ActionResult Edit(Guid id)
        {
            using (var scope = new DataScope(RepoSource.Inherit<IUser>()))
            {
                // A plain DataScope is enough here, because the view model only loads data by id.
                return View(VMPolicy_Edit.FromDatabaseById(scope.Repository, id));
            }
        }

        // POST: Policies/{ Guid }/Edit
        [HttpPost, OverrideableRoute("{id:guid}/Edit")]
        [ValidateAntiForgeryToken]
        public ActionResult Edit(VMPolicy_Edit vm)
        {
            // The first delegate does the save. The second is the fallback, which re-renders the
            // form.
            return HandleIdentityAction(
                () =>
                {
                    // Complete the edit, save the policy & flush changes to db
                    using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                    {
                        // The view model writes its values onto the repository entity before the
                        // manager saves it. FlushAndComplete then commits, and only after that is
                        // the alert raised and the redirect returned.
                        var policy = vm.SaveToDatabase(scope.Repository);
                        PolicyManager.Save(policy);
                        scope.FlushAndComplete();
                        AlertMessenger.Success(String.Format(BeltaTor_Mvc_Resources.Updated, policy.Name));
                        return RedirectToAction("Detail", "Policies", new { ReturnController = "Users" });
                    }
                },
                () =>
                {
                    // Something went wrong - return the edit view with error message(s)
                    using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
                    {
                        // The display-only fields are reloaded from the database so the
                        // re-rendered form is complete.
                        vm.RefreshDisplayFields(scope.Repository);
                        return View(vm);
                    }
                }
                );
        }

        // GET: Policies/Create
        [OverrideableRoute("Create")]
        [HttpGet]
        public ActionResult Create()
        {
            using (new ReadTransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                // The first GET of the form starts with the create-another option off.
                ViewBag.CreateAnother = false;
                return View(new VMPolicy_Edit());
            }
        }

        // POST: Policies/Create
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Create")]
        [HttpPost]
        public ActionResult Create(
            VMPolicy_Edit vm,
            bool createAnother
            )
        {
            // The flag is set before either delegate runs, so both the success view and the
            // fallback view see the posted choice.
            ViewBag.CreateAnother = createAnother;
            return HandleIdentityAction(
                () =>
                {
                    using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserPolicy>()))
                    {
                        var user = vm.ToModel();
                        PolicyManager.Save(user);
                        scope.FlushAndComplete();
                        AlertMessenger.Success(String.Format(BeltaTor_Mvc_Resources.CreatedSuccessfully, user.Name));
                        if (createAnother)
                        {
                            // Without clearing ModelState, the HTML helpers would refill the blank
                            // form with the values just posted.
                            ModelState.Clear();
                            return View(new VMPolicy_Edit());
                        }
                        else
                        {
                            // Without create-another, control returns to the policy index after
                            // the save.
                            return RedirectToAction("Index", "Policies", new { ReturnController = "Users" });
                        }
                    }
                },
                () =>
                {
                    // Unlike Edit, the fallback re-renders the posted model without refreshing any
                    // fields.
                    return View(vm);
                });
        }

        [OverrideableRoute("{id:guid}/Delete")]
        [ValidateAntiForgeryToken, HttpPost]
        public JsonResult Delete(Guid id)
        {
            // The cast holds only while both delegates produce AjaxAlert results, which this
            // action returns as JsonResult.
            return (JsonResult)HandleIdentityAction(
                () =>
                {
                    using (var scope = new TransactionDataScope())
                    {
                        var user = scope.Repository.Single<IUserPolicy>(id);
                        PolicyManager.Delete(user);
                        scope.FlushAndComplete();
                        // The success payload carries Refresh = true, while the fallback passes
                        // null.
                        return AjaxAlert(new { Refresh = true });
                    }
                },
                () => AjaxAlert(null)
                );
        }

        [OverrideableRoute("Global"), HttpGet]
        public ActionResult GlobalOptions()
        {
            using (new ReadTransactionDataScope(RepoSource.Inherit<IUserOptions>()))
            {
                // The registration setting comes from the MVC configuration, not the options
                // record, so it is handed to the view separately.
                ViewBag.RegistrationEnabled = MvcConfiguration.AllowRegistration;
                var globalOptions = UserOptions.GetInstance();
                return View(VMOptions_Edit.FromModel(globalOptions));
            }
        }

        [HttpPost, OverrideableRoute("Global"), ValidateAntiForgeryToken]
        public ActionResult GlobalOptions(
            VMOptions_Edit vm
            )
        {
            // This action checks ModelState itself instead of going through HandleIdentityAction.
            if (ModelState.IsValid)
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserOptions>()))
                {
                    // The view model flushes on its own, so the scope only needs Complete rather
                    // than FlushAndComplete.
                    vm.SaveAndFlushToDatabase(scope.Repository);
                    AlertMessenger.Success(BeltaTor_Mvc_Resources.GlobalSettingsUpdated);
                    scope.Complete();
                }
                return RedirectToAction("Index", "Policies", new { ReturnController = "Users" });
            }
            else
            {
                // The invalid path only reads, refreshing display fields before the form is shown
                // again.
                using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUserOptions>()))
                {
                    vm.RefreshDisplayFields(scope.Repository);
                }
                return View(vm);
            }
        }

        [HttpPost, OverrideableRoute("Roles/Read")]
        public ActionResult ReadRolePolicy([DataSourceRequest]DataSourceRequest request)
        {
            // This mirrors Read: invalid grid parameters return errors without running the role
            // query.
            if (!ModelState.IsValid) return Json(ModelState.ToDataSourceResult());
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                return Json(RolePolicyReadQuery(scope.Repository, request)
                    .ToDataSourceResult(request));
            }
        }

        [NonAction]
        protected virtual IQueryable RolePolicyReadQuery(DataRepository repo, DataSourceRequest request)
        {
            // Only roles that already have a policy are passed to the grid query.
            return VMRolePolicy_GridEntry.Query(repo, repo.Linq<IRole>().Where(x => x.Policy != null));
        }

        [HttpPost, OverrideableRoute("Roles/Clear")]
        [ValidateAntiForgeryToken]
        public JsonResult ClearRolePolicy(Guid id)
        {
            return (JsonResult)HandleIdentityAction(
                () =>
                {
                    // The manager is given only the role id. No data scope is opened here.
                    PolicyManager.RemoveRolePolicy(id);
                    return AjaxAlert(new { Refresh = true });
                }, () => AjaxAlert(null));
        }

        [HttpPost, OverrideableRoute("Roles/Set")]
        [ValidateAntiForgeryToken]
        public JsonResult SetRolePolicy(VMRolePolicy_Set vm)
        {
            return (JsonResult)HandleIdentityAction(
                () =>
                {
                    // The posted policy, role id and priority are passed to the manager in that
                    // order.
                    PolicyManager.SetRolePolicy(vm.Policy, vm.Id, vm.Priority);
                    return AjaxAlert(new { Refresh = true });
                }, () => AjaxAlert(null));
        }
    }
}
