/*
 * Serves the bulk role administration pages. The grid loads through ReadFiltered and its user
 * dropdown through UserFilter. A bulk change then takes three posts: BulkActionSelect shows the
 * chosen roles, BulkAction previews the chosen action, and ConfirmBulkAction executes it. Each
 * action type maps to one injected action object whose Preview and Execute get the same role ids
 * and the matching add or remove list, so the switches in GeneratePreview and ConfirmBulkAction
 * must stay in step. The preview model carries the selected ids and every list to the confirm
 * post, which executes, flushes, sends the results as alerts and redirects to Bulk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.Ajax.Utilities;
using CommonServiceLocator;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Enterprise.BulkActions;
using BeltaTor.Enterprise.Model;
using BeltaTor.Mvc.Controllers;
using BeltaTor.Mvc.Models.User;
using BeltaTor.Model;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ViewModel;
using BeltaTor.Enterprise.Mvc.Models.Role;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Models.Role;
using Routing = System.Web.Mvc.Routing;

namespace BeltaTor.Enterprise.Mvc.Controllers
{
    /// <summary>
    /// Every action here needs both HasEnterprisePermission and the Permission attribute. The
    /// routes sit under the "Roles/Bulk" prefix in the "Users" area, so "Preview" resolves to
    /// Roles/Bulk/Preview.
    /// </summary>
    [HasEnterprisePermission]
    [RoutePrefix("Roles/Bulk")]
    [RouteArea("Users")]
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    public class RolesController : IdentityControllerBase
    {
        /// <summary>
        /// The action objects are injected once through the constructor and then only read. Each
        /// pair adds and removes one kind of link from the selected roles, and each object is
        /// chosen by the bulk action type in both switches.
        /// </summary>
        protected IAddPermissions AddPermissionsAction { get; private set; }
        protected IRemovePermissions RemovePermissionsAction { get; private set; }

        protected IAddUsersToRoles AddUsersAction { get; private set; }
        protected IRemoveUsersFromRoles RemoveUsersAction { get; private set; }

        protected IAddSubRolesToRoles AddSubRolesAction { get; private set; }
        protected IRemoveSubRolesFromRoles RemoveSubRolesAction { get; private set; }
        protected IDeleteRoles DeleteRolesAction { get; private set; }
        protected ISyncRoles SyncRolesAction { get; private set; }


        /// <summary>
        /// The message builder turns execution results into alert messages. The provider supplies
        /// the full permission list that the bulk views show.
        /// </summary>
        protected IBulkResultsMessageBuilder ResultsMessageBuilder { get; private set; }
        protected IOrderedPermissionsProvider PermissionsProvider { get; private set; }

        /// <summary>
        /// This only stores the dependencies. The base class receives the context provider, and the
        /// actions then reach Context through it.
        /// </summary>
        public RolesController(IIdentityMvcOperationContextProvider contextProvider,
                                IAddPermissions addPermissionsAction, IRemovePermissions removePermissionsAction,
                                IAddUsersToRoles addUsersAction, IRemoveUsersFromRoles removeUsersAction,
                                IAddSubRolesToRoles addSubRolesAction, IRemoveSubRolesFromRoles removeSubRolesAction,
                                IDeleteRoles deleteRolesAction, ISyncRoles syncRolesAction,
                                IBulkResultsMessageBuilder bulkResultsMessageBuilder,
                                IOrderedPermissionsProvider permissionsProvider)
            : base(contextProvider)
        {
            AddPermissionsAction = addPermissionsAction;
            RemovePermissionsAction = removePermissionsAction;
            AddUsersAction = addUsersAction;
            RemoveUsersAction = removeUsersAction;
            AddSubRolesAction = addSubRolesAction;
            RemoveSubRolesAction = removeSubRolesAction;
            DeleteRolesAction = deleteRolesAction;
            SyncRolesAction = syncRolesAction;

            ResultsMessageBuilder = bulkResultsMessageBuilder;
            PermissionsProvider = permissionsProvider;
        }

        [HttpGet]
        [Routing.OverrideableRoute("")]
        public ActionResult Bulk()
        {
            // The import option shows for any directory support status other than Disabled. The
            // raw status is passed to the view as well.
            ViewBag.DisplayImport = (Context.Config.DirectorySupportStatus != DirectorySupportStatus.Disabled);
            ViewBag.DirectorySupportStatus = Context.Config.DirectorySupportStatus;
            ViewBag.SetPermissions = VMRole_SetPermissions.AvailablePermissions();
            ViewBag.PermissionsList = VMPermission.FromModel(this.PermissionsProvider.AllPermissions);

            return View(new Models.Role.VMRoleListPrefilter());
        }

        [HttpPost]
        [Routing.OverrideableRoute("Action")]
        public ActionResult BulkActionSelect(IEnumerable<Guid> objectIds)
        {
            // Reads the roles whose ids were posted from the grid. An id that matches no role is
            // simply left out of the view model.
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                ViewBag.PermissionsList = VMPermission.FromModel(this.PermissionsProvider.AllPermissions);

                // The filtered query is handed to VMBulkRoleAction while the scope is still open,
                // so the model can read the roles before disposal.
                var vm = new VMBulkRoleAction(scope.Repository.Linq<IRole>()
                    .Where(r => objectIds.Contains(r.Id)));
                return View(vm);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [Routing.OverrideableRoute("Preview")]
        public ActionResult BulkAction(VMBulkRoleAction vm)
        {
            // Only the roles still ticked on the selection form are carried forward. Each add and
            // remove list is copied whatever the action is, so ConfirmBulkAction can pick the list
            // its action needs.
            var toConfirm = new VMBulkRoleActionPreview();
            toConfirm.RoleIds = vm.Roles.Where(r => r.Selected).Select(r => r.Id).ToList();


            // Reading Value here requires that an action was chosen on the form. If none was, the
            // call fails before any preview is built.
            toConfirm.Action = vm.BulkAction.Value;

            toConfirm.RolesToAdd = vm.RolesToAdd;
            toConfirm.RolesToRemove = vm.RolesToRemove;
            toConfirm.PermissionsToAdd = vm.PermissionsToAdd;
            toConfirm.PermissionsToRemove = vm.PermissionsToRemove;
            toConfirm.UsersToAdd = vm.UsersToAdd;
            toConfirm.UsersToRemove = vm.UsersToRemove;

            // Sorting by role name gives the preview a stable order whatever order the action
            // returns.
            toConfirm.RolePreviews = this.GeneratePreview(vm).OrderBy(r => r.RoleName).ToList();

            return View(toConfirm);
        }


        /// <summary>
        /// Each case builds view models by Select over the action's preview result. The returned
        /// sequence is materialised into a list before this DataScope is disposed.
        /// </summary>
        private IEnumerable<VMBulkRolePreviewBase> GeneratePreview(VMBulkRoleAction vm)
        {
            using (var scope = new DataScope())
            {
                // This is a deferred query over the posted roles. Each case's Preview enumerates
                // it, so a role unticked on the form is left out of every preview.
                var roleIds = vm.Roles.Where(r => r.Selected).Select(r => r.Id);


                // Subrole actions take the role lists and map to VMBulkRolePreview_SubRoles. User
                // actions take the user lists and permission actions take the permission lists.
                // Delete and sync take no extra argument and pass null.
                switch (vm.BulkAction)
                {
                    case BulkRoleActionType.AddSubRole:
                        return this.AddSubRolesAction.Preview(this.Context, scope.Repository, roleIds,
                             vm.RolesToAdd).Select(p => new VMBulkRolePreview_SubRoles(p, vm.BulkAction.Value)).ToList();
                    case BulkRoleActionType.RemoveSubRole:
                        return this.RemoveSubRolesAction.Preview(this.Context, scope.Repository, roleIds,
                            vm.RolesToRemove).Select(p => new VMBulkRolePreview_SubRoles(p, vm.BulkAction.Value)).ToList();
                    case BulkRoleActionType.AddUser:
                        return this.AddUsersAction.Preview(this.Context, scope.Repository, roleIds,
                            vm.UsersToAdd).Select(p => new VMBulkRolePreview_Users(p, vm.BulkAction.Value)).ToList();
                    case BulkRoleActionType.RemoveUser:
                        return this.RemoveUsersAction.Preview(this.Context, scope.Repository, roleIds,
                            vm.UsersToRemove).Select(p => new VMBulkRolePreview_Users(p, vm.BulkAction.Value)).ToList();
                    case BulkRoleActionType.AddPermission:
                        return this.AddPermissionsAction.Preview(this.Context, scope.Repository, roleIds,
                            vm.PermissionsToAdd).Select(p => new VMBulkRolePreview_Permissions(p, vm.BulkAction.Value)).ToList();
                    case BulkRoleActionType.RemovePermission:
                        return this.RemovePermissionsAction.Preview(this.Context, scope.Repository, roleIds,
                            vm.PermissionsToRemove).Select(p => new VMBulkRolePreview_Permissions(p, vm.BulkAction.Value)).ToList();
                    case BulkRoleActionType.DeleteRole:
                        return this.DeleteRolesAction.Preview(this.Context, scope.Repository, roleIds, null).Select(p => new VMBulkRolePreview_Delete(p)).ToList();
                    case BulkRoleActionType.SyncRole:
                        return this.SyncRolesAction.Preview(this.Context, scope.Repository, roleIds, null).Select(p => new VMBulkRolePreview_Sync(p)).ToList();
                    default:
                        // An action value that matches no case stops the request here, so no
                        // preview view is rendered.
                        throw new InvalidOperationException("Unknown bulk user operation: " + vm.BulkAction);

                }
            }
        }


        [HttpPost]
        [ValidateAntiForgeryToken]
        [Routing.OverrideableRoute("Execute")]
        public ActionResult ConfirmBulkAction(VMBulkRoleActionPreview vm)
        {
            // Assigned by every case below. The default case throws, so results is set whenever
            // the code reaches the message step.
            IEnumerable<BulkExecuteResult> results;
            using (var scope = new DataScope())
            {
                // This dispatch must match GeneratePreview case for case. It uses the same lists,
                // so the confirmed action applies exactly what was previewed.
                switch (vm.Action)
                {
                    case BulkRoleActionType.AddSubRole:
                        results = AddSubRolesAction.Execute(this.Context, scope.Repository, vm.RoleIds, vm.RolesToAdd);
                        break;
                    case BulkRoleActionType.RemoveSubRole:
                        results = RemoveSubRolesAction.Execute(this.Context, scope.Repository, vm.RoleIds, vm.RolesToRemove);
                        break;
                    case BulkRoleActionType.AddUser:
                        results = AddUsersAction.Execute(this.Context, scope.Repository, vm.RoleIds, vm.UsersToAdd);
                        break;
                    case BulkRoleActionType.RemoveUser:
                        results = RemoveUsersAction.Execute(this.Context, scope.Repository, vm.RoleIds, vm.UsersToRemove);
                        break;
                    case BulkRoleActionType.AddPermission:
                        results = AddPermissionsAction.Execute(this.Context, scope.Repository, vm.RoleIds, vm.PermissionsToAdd);
                        break;
                    case BulkRoleActionType.RemovePermission:
                        results = RemovePermissionsAction.Execute(this.Context, scope.Repository, vm.RoleIds, vm.PermissionsToRemove);
                        break;
                    case BulkRoleActionType.DeleteRole:
                        results = DeleteRolesAction.Execute(this.Context, scope.Repository, vm.RoleIds, null);
                        break;
                    case BulkRoleActionType.SyncRole:
                        results = SyncRolesAction.Execute(this.Context, scope.Repository, vm.RoleIds, null);
                        break;

                    default:
                        throw new InvalidOperationException("Unknown bulk user operation: " + vm.Action);

                }
                // Flush runs only after the chosen Execute returns, inside the same scope. If
                // Execute throws, nothing is flushed and no alerts are sent.
                scope.Repository.Flush();
            }
            // Each message the builder produces from the results is labelled with the Roles
            // resource. It is queued as an alert before redirecting back to the bulk page.
            foreach (var reportMsg in ResultsMessageBuilder.GetResultsMessage(results, BeltaTor_Mvc_Resources.Roles))
                AlertMessenger.Send(reportMsg);

            return RedirectToAction("Bulk");
        }


        [HttpPost]
        [Routing.OverrideableRoute("Read")]
        public ActionResult ReadFiltered([DataSourceRequest] DataSourceRequest request, VMRoleListPrefilter vm)
        {
            // An invalid prefilter returns its model state errors in the grid's DataSourceResult
            // format instead of data.
            if (!ModelState.IsValid)
                return Json(ModelState.ToDataSourceResult());

            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IRole>()))
            {
                var filters = RoleFilters(vm, scope.Repository);
                var initial = scope.Repository.Linq<IRole>();
                // The filters are chained as successive Where calls, so a role must pass all of
                // them. With a name filter and a directory filter, the query becomes
                // initial.Where(name).Where(dir). With no filters, Where(u => true) returns every
                // role.
                var query =
                    (filters.Any()) ?
                    filters.Aggregate(initial, (c, u) => c.Where(u))
                    : initial.Where(u => true);

                // VMRole_GridEntry shapes the query into grid rows. ToDataSourceResult then
                // applies the grid's own paging, sorting and filtering from the request.
                var adapted = VMRole_GridEntry.Query(scope.Repository, query);
                return Json(adapted.ToDataSourceResult(request));
            }
        }

        [HttpGet]
        [Routing.OverrideableRoute("GetFilter")]
        public ActionResult UserFilter(string text)
        {
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                var repo = scope.Repository;
                var all = repo.Linq<IUser>();
                // This guards against sending a very large user list to the dropdown. With 1500
                // users and empty text, the result is an empty list. With 800 users and empty
                // text, all 800 are returned. With 1500 users and text "ann", only the matches are
                // returned.
                if (all.Count() > 1000 && string.IsNullOrEmpty(text))
                {
                    return Json(Enumerable.Empty<SelectListItem>(), JsonRequestBehavior.AllowGet);
                }

                if (!string.IsNullOrEmpty(text))
                {
                    // A user matches when the text appears in either the display name or the user
                    // name.
                    all = all.Where(u => u.DisplayName.Contains(text) ||
                        u.UserName.Contains(text));
                }

                // Users are sorted by display name, with user name breaking ties, and projected to
                // id and names only.
                var authorized = all.OrderBy(x => x.DisplayName).ThenBy(x => x.UserName)
                    .Select(x => new VMBulkDropDownItem
                    {
                        DisplayName = x.DisplayName,
                        UserName = x.UserName,
                        Id = x.Id
                    })
                    .ToList();

                return Json(authorized, JsonRequestBehavior.AllowGet);
            }
        }


        /// <summary>
        /// Builds one predicate per search field that has a value. An empty or unset field adds
        /// nothing, and ReadFiltered joins the predicates with AND.
        /// </summary>
        private IEnumerable<System.Linq.Expressions.Expression<Func<IRole, bool>>> RoleFilters(VMRoleListPrefilter vm, DataRepository repo)
        {
            var res = new List<System.Linq.Expressions.Expression<Func<IRole, bool>>>();
            if (!vm.NameSearch.IsNullOrWhiteSpace())
            {
                // Both sides are lowered, so "adm" matches a role named "Admin".
                res.Add(r => r.Name.ToLower().Contains(vm.NameSearch.ToLower()));
            }


            // Without inheritance, a role matches if one of its direct ChildRoles is a searched
            // subrole. With inheritance, the id set also takes the ParentRoles reached upward from
            // each searched subrole through SelectManyRecursiveCyclic. A role then matches if any
            // direct child is in that set: with search S and S.ParentRoles = {T}, roles that have
            // S or T as a child match.
            if (vm.SubRolesSearch != null && vm.SubRolesSearch.Any())
            {
                if (!vm.IncludeInheritedSubRoles)
                {
                    res.Add(r => r.ChildRoles.Any(c => vm.SubRolesSearch.Contains(c.Id)));
                }
                else
                {
                    //Find all roles w/ specified children
                    var roleIds = vm.SubRolesSearch.ToList();
                    foreach (var subRole in repo.Linq<IRole>().Where(c => vm.SubRolesSearch.Contains(c.Id)))
                    {
                        var children = subRole.ParentRoles
                            .SelectManyRecursiveCyclic(x => x.ParentRoles);

                        roleIds.AddRange(children.Select(r => r.Id));
                    }

                    res.Add(r => r.ChildRoles.Any(c => roleIds.Contains(c.Id)));
                }
            }

            if (vm.RolePermissionsSearch != null && vm.RolePermissionsSearch.Any())
            {
                if (!vm.IncludeInheritedPermissions)
                {
                    // GetDirectPermissions is called on roles loaded by repo.List, and the
                    // matching is done on those loaded roles. The predicate then tests membership
                    // in that result.
                    var test = repo.List<IRole>()
                        .Where(r => r.GetDirectPermissions().Any(p => vm.RolePermissionsSearch.Contains(p.Identifier)));

                    res.Add(r => test.Contains(r));
                }
                else
                {
                    //Find the roles w/ the perm directly 
                    var direct = repo.List<IRole>()
                        .Where(r => r.GetDirectPermissions().Any(p => vm.RolePermissionsSearch.Contains(p.Identifier)));

                    //Find all roles w/ the specified IDs in their hierarchy of sub-roles
                    var roleIds = direct.Select(r => r.Id)
                        .ToList();

                    // Adds every role reached upward through ParentRoles from a role holding a
                    // searched permission. If role R holds permission P and Q is a parent of R,
                    // the filter matches both R and Q.
                    foreach (var old in direct)
                    {
                        var parents = old.ParentRoles
                            .SelectManyRecursiveCyclic(x => x.ParentRoles);

                        roleIds.AddRange(parents.Select(r => r.Id));
                    }
                    res.Add(r => roleIds.Contains(r.Id));
                }
            }

            if (vm.UsersSearch != null && vm.UsersSearch.Any())
            {
                // Without inheritance, only roles that list a searched user in DirectUsers match.
                if (!vm.IncludeInheritedUsers)
                {
                    res.Add(r => r.DirectUsers.Any(u => vm.UsersSearch.Contains(u.Id)));
                }
                else
                {
                    //Find the roles w/ the user directly 
                    var direct = repo.List<IRole>()
                        .Where(r => r.DirectUsers.Any(u => vm.UsersSearch.Contains(u.Id)));

                    //Find all roles w/ the specified IDs in their hierarchy of sub-roles
                    var roleIds = direct.Select(r => r.Id)
                        .ToList();

                    // The walk goes downward through ChildRoles. If user U is directly in role A,
                    // and A has child B, which has child C, then A, B and C all match.
                    foreach (var old in direct)
                    {
                        var children = old.ChildRoles
                            .SelectManyRecursiveCyclic(x => x.ChildRoles);

                        roleIds.AddRange(children.Select(r => r.Id));
                    }
                    res.Add(r => roleIds.Contains(r.Id));
                }
            }

            // Only JustDir and JustNonDir add a predicate. JustDir keeps roles with a Directory
            // and JustNonDir keeps roles without one, while any other value leaves the directory
            // unfiltered.
            if (vm.DirectorySearch.HasValue)
            {
                switch (vm.DirectorySearch.Value)
                {
                    case SortableDirectoryStatus.JustDir:
                        res.Add(r => r.Directory != null);
                        break;
                    case SortableDirectoryStatus.JustNonDir:
                        res.Add(r => r.Directory == null);
                        break;
                }
            }
            return res;
        }
    }
}
