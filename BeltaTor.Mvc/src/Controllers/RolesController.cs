/*
 * Serves the role administration screens: a page, a grid read endpoint, a user list per role, and
 * JSON actions that create, update, delete and reassign roles. Reads open a data scope on IRole
 * and project through view-model query helpers. Each write action opens a TransactionDataScope,
 * loads or builds the role, passes it to the injected IRoleManager, and flushes and completes the
 * scope. Every write goes through HandleIdentityAction with two delegates, and both return the
 * same Refresh alert to the client.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using MelveTec;
using BeltaTor.Model;
using BeltaTor.Mvc.Models.Role;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Mvc.Controllers
{
    [PermissionAttribute("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    [RoutePrefix("Roles")]
    [RouteArea("Users")]
    public class RolesController : IdentityControllerBase
    {
        /// <summary>
        /// Set once in the constructor and never null afterwards; every write action delegates the
        /// domain change to it.
        /// </summary>
        protected IRoleManager RoleManager { get; private set; }

        public RolesController(IIdentityConfigurationSource identityConfigSource, IIdentityMvcConfigurationSource mvcConfigSource, IRoleManager roleManager)
            :base(identityConfigSource, mvcConfigSource)
        {
            // The base constructor has already run with the two configuration sources, so only the
            // role manager is checked here.
            if (roleManager == null)
            {
                throw new ArgumentNullException();
            }
            RoleManager = roleManager;
        }

        [OverrideableRoute("")]
        [HttpGet]
        public ActionResult Index()
        {
            // True for every directory support status except Disabled; the raw status is also
            // passed so the view can tell the enabled states apart.
            ViewBag.DisplayImport = IdentityConfiguration.DirectorySupportStatus != DirectorySupportStatus.Disabled;
            ViewBag.DirectorySupportStatus = IdentityConfiguration.DirectorySupportStatus;

            return View();
        }

        [OverrideableRoute("Read")]
        [HttpPost]
        public ActionResult Read([DataSourceRequest]DataSourceRequest request)
        {
            // An invalid request returns its errors in data-source-result form, so the grid can
            // read them without any query being run.
            if (!ModelState.IsValid)
            {
                return Json(ModelState.ToDataSourceResult());
            }
            else
            {
                using (var scope = new ReadTransactionDataScope(MelveTec.RepoSource.Inherit<IRole>()))
                {
                    // ToDataSourceResult applies the request's paging, sorting and filtering to
                    // the query, and this happens inside the using block while the scope is open.
                    return Json(RolesReadQuery(scope.Repository, request).ToDataSourceResult(request));
                }
            }
        }

        [ReadTransaction]
        [OverrideableRoute("{id:guid}/ShowUsers")]
        [HttpGet]
        public ActionResult ShowUsers(Guid id)
        {
            // The view model is built before the scope is disposed, so anything it reads from the
            // entity is loaded while the scope is open.
            using (var scope = new DataScope(MelveTec.RepoSource.Inherit<IRole>()))
            {
                var entity = scope.Repository.Single<IRole>(id);
                var vm = VMRole_ShowUsers.FromModel(entity);
                return View(vm);
            }
        }

        /// <summary>
        /// Not routable, and virtual so a subclass can replace the grid query; overrides also
        /// receive the grid request.
        /// </summary>
        [NonAction]
        protected virtual IQueryable RolesReadQuery(MelveTec.DataRepository repo, DataSourceRequest request)
        {
            return VMRole_GridEntry.Query(repo);
        }

        [OverrideableRoute("Create")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public JsonResult Create(VMRole_Edit vm)
        {
            return (JsonResult)HandleIdentityAction(() =>
                {
                    using (var scope = new TransactionDataScope())
                    {
                        // ToModel builds the role from the posted form alone, while Update hands
                        // the scope's repository to the view model.
                        var model = vm.ToModel();
                        RoleManager.Save(model);
                        // This is the last step in the block, so the scope is completed only when
                        // Save returns without throwing.
                        scope.FlushAndComplete();
                    }
                    return AjaxAlert(new { action = "Refresh" });
                }, () =>
                {
                    return AjaxAlert(new { action = "Refresh" });
                });
        }

        [OverrideableRoute("Update")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public JsonResult Update(VMRole_Edit vm)
        {
            return (JsonResult)HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope())
                {
                    // SaveToDatabase gets the scope's repository, and the model it returns is what
                    // the role manager saves.
                    var model = vm.SaveToDatabase(scope.Repository);
                    RoleManager.Save(model);
                    scope.FlushAndComplete();
                }
                return AjaxAlert(new { action = "Refresh" });
            }, () =>
            {
                return AjaxAlert(new { action = "Refresh" });
            });
        }

        [OverrideableRoute("Delete")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public JsonResult Delete(Guid id)
        {
            return (JsonResult)HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope())
                {
                    var entity = scope.Repository.Single<IRole>(id);
                    RoleManager.Delete(entity);
                    scope.FlushAndComplete();
                }

                return AjaxAlert(new { action = "Refresh" });
            }, () =>
            {
                return AjaxAlert(new { action = "Refresh" });
            });
        }

        [OverrideableRoute("{id:guid}/SetChildRoles")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public JsonResult SetChildRoles(VMRole_SetChildRoles vm)
        {
            return (JsonResult)HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope())
                {
                    var entity = scope.Repository.Single<IRole>(vm.Id);
                    // A post with no child role ids reaches the manager as an empty sequence, not
                    // null.
                    RoleManager.SetChildRoles(entity, vm.ChildRoles ?? Enumerable.Empty<Guid>());
                    scope.FlushAndComplete();
                }

                return AjaxAlert(new { action = "Refresh" });
            }, () =>
            {
                return AjaxAlert(new { action = "Refresh" });
            });
        }

        [OverrideableRoute("{id:guid}/SetPermissions")]
        [ValidateAntiForgeryToken]
        [HttpPost]
        public JsonResult SetPermissions(VMRole_SetPermissions vm)
        {
            return (JsonResult)HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope())
                {
                    var entity = scope.Repository.Single<IRole>(vm.Id);
                    RoleManager.SetPermissions(entity, vm.GetSelectedPermissions());
                    scope.FlushAndComplete();
                }

                return AjaxAlert(new { action = "Refresh" });
            }, () =>
            {
                return AjaxAlert(new { action = "Refresh" });
            });
        }

        [OverrideableRoute("GetRoleMembership")]
        public JsonResult GetRoleMembership(Guid roleId)
        {
            using (var scope = new DataScope())
            {
                var role = scope.Repository.Single<IRole>(roleId);
                var allUsers = scope.Repository.Linq<IUser>().Select(c => new { Id = c.Id, Name = c.DisplayName }).ToList();
                // Matches only users whose DirectRoles contain the role and returns just their
                // ids. For example, with three users of whom one holds the role directly, AllUsers
                // has three entries and UsersWithDirectRole has one.
                var usersWithDirectRole = scope.Repository.Linq<IUser>().Where(a => a.DirectRoles.Contains(role)).Select(c => new { Id = c.Id }).ToList();
                return Json(new { AllUsers = allUsers, UsersWithDirectRole = usersWithDirectRole }, JsonRequestBehavior.AllowGet);
            }
        }

        [ValidateAntiForgeryToken]
        [HttpPost]
        [OverrideableRoute("{id:guid}/SetUsers")]
        public JsonResult SetUsers(VMRole_SetUsers vm)
        {
            return (JsonResult)HandleIdentityAction(() =>
            {
                using (var scope = new TransactionDataScope())
                {
                    // Replaced before the query is built because the Where clause calls Contains
                    // on it.
                    vm.UserIds = vm.UserIds ?? Enumerable.Empty<Guid>();
                    var entity = scope.Repository.Single<IRole>(vm.Id);
                    // This line only builds the query, and it runs when it is enumerated. Ids with
                    // no matching user add nothing, and a repeated id matches its user once, so
                    // ids [A, A, X] with no user X give the single user A.
                    var users = scope.Repository.Linq<IUser>().Where(a => vm.UserIds.Contains(a.Id));
                    RoleManager.SetDirectUsers(entity, users);
                    scope.FlushAndComplete();
                }

                return AjaxAlert(new { action = "Refresh" });
            }, () =>
            {
                return AjaxAlert(new { action = "Refresh" });
            });
        }

    }
}
