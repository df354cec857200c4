/*
 * Serves the bulk user management screens: a filter page, a grid data endpoint, a selection form,
 * a preview and an execute step. The usual path is: Bulk renders the empty prefilter, then
 * ReadFiltered feeds the grid through the predicates from UserFilters. BulkActionSelect loads the
 * posted ids into a selection form, BulkAction builds a preview through GeneratePreview, and
 * ConfirmBulkAction runs the chosen action. Preview and execute switch on the same action type and
 * build identical options, so the executed change matches what was previewed. Each request opens
 * its own data scope; no state is kept between requests except what the views post back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using System.Web.UI.WebControls;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.Ajax.Utilities;
using NHibernate.Linq;
using Pleasant.Authorization;
using MelveTec;
using Pleasant.Extensions;
using BeltaTor.Context;
using BeltaTor.Enterprise.BulkActions;
using BeltaTor.Enterprise.Model;
using BeltaTor.Enterprise.Mvc.Models.User;
using BeltaTor.Model;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Controllers;
using BeltaTor.Mvc.Localization;
using BeltaTor.Mvc.Models.Role;
using BeltaTor.Mvc.Models.User;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ViewModel;

namespace BeltaTor.Enterprise.Mvc.Controllers
{
    [RouteArea("Users")]
    [RoutePrefix("Manage/Bulk")]
    [Permission("0B6AC5BF-885A-4190-BFE5-DB32D4F929A3")]
    [HasEnterprisePermission]
    public class UsersController : IdentityControllerBase
    {
        /// <summary>
        /// One injected bulk service per action family; ModifyUsersAction handles three action
        /// types (expire password, enable, disable), which differ only in the ModifyUserOptions
        /// passed to it.
        /// </summary>
        protected IAddRolesToUsers AddRolesAction { get; }
        protected IDeleteUsers DeleteUsersAction { get; }
        protected IModifyUsers ModifyUsersAction { get; }
        protected IRemoveRolesFromUsers RemoveRolesAction { get; }
        protected ISetPolicies SetPoliciesAction { get; }
        protected ISyncUsers SyncUsersAction { get; }
        protected IBulkResultsMessageBuilder ResultsMessageBuilder { get; }
        protected IOrderedPermissionsProvider PermissionsProvider { get; }


        /// <summary>
        /// Only the context provider goes to the base class; the rest are stored for the preview
        /// and execute switches.
        /// </summary>
        public UsersController(IIdentityMvcOperationContextProvider contextProvider, IAddRolesToUsers addRolesAction, IDeleteUsers deleteUsersAction, IModifyUsers modifyUsersAction, IRemoveRolesFromUsers removeRolesAction, ISetPolicies setPoliciesAction, ISyncUsers syncUsersAction, IBulkResultsMessageBuilder bulkResultsMessageBuilder, IOrderedPermissionsProvider permissionsProvider) : base(contextProvider)
        {
            AddRolesAction = addRolesAction;
            DeleteUsersAction = deleteUsersAction;
            ModifyUsersAction = modifyUsersAction;
            RemoveRolesAction = removeRolesAction;
            SetPoliciesAction = setPoliciesAction;
            SyncUsersAction = syncUsersAction;
            ResultsMessageBuilder = bulkResultsMessageBuilder;
            PermissionsProvider = permissionsProvider;
        }

        [HttpGet]
        [OverrideableRoute("")]
        public ActionResult Bulk()
        {
            // These ViewBag values feed the filter page; the prefilter starts empty, so no
            // criteria are preset.
            ViewBag.DirectorySupportStatus = Context.Config.DirectorySupportStatus;
            ViewBag.PermissionsList = VMPermission.FromModel(PermissionsProvider.AllPermissions);
            return View(new VMUserListPrefilter());
        }

        [HttpPost]
        [OverrideableRoute("Action")]
        public ActionResult BulkActionSelect(IEnumerable<Guid> objectIds)
        {
            // A read-only scope is enough because this step only loads the posted users to show
            // them for selection.
            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                var userQuery = scope.Repository.Linq<IUser>().Where(u => objectIds.Contains(u.Id));

                var vm = new VMBulkUserAction
                {
                    Users = VMBulkUserAction_User.FromModel(userQuery).OrderBy(u => u.UserName).ToList()
                };

                return View(vm);
            }
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Preview")]
        public ActionResult BulkAction(VMBulkUserAction vm)
        {
            // Only rows posted with Selected set count; unselected users are dropped here and
            // never reach the preview.
            var userKeys = vm.Users.Where(u => u.Selected).Select(u => u.Id);
            // The preview carries the raw inputs (ids, roles, policy, sync flags) so the confirm
            // post can rebuild the same action. BulkAction.Value throws if no action was chosen,
            // because a nullable without a value throws on Value.
            var preview = new VMBulkActionPreview
            {
                UserIds = userKeys.ToList(),
                Action = vm.BulkAction.Value,
                RolesToAdd = vm.RolesToAdd,
                RolesToRemove = vm.RolesToRemove,
                PolicyId = vm.PolicyId,
                SyncFields = vm.SyncFields,
                SyncGroups = vm.SyncGroups,
                UserPreviews = GeneratePreview(vm).OrderBy(p => p.UserName).ToList()
            };

            return View(preview);
        }

        /// <summary>
        /// Each case calls ToList inside the using, so the Preview call is enumerated while the
        /// DataScope is still open. The outer Select only wraps already materialized results and
        /// runs later, when the caller orders them.
        /// </summary>
        private IEnumerable<VMBulkUserPreviewBase> GeneratePreview(VMBulkUserAction vm)
        {
            using (var scope = new DataScope())
            {
                var userKeys = vm.Users.Where(u => u.Selected).Select(u => u.Id);
                // A null or unlisted action reaches the default branch and throws.
                switch (vm.BulkAction)
                {
                    case BulkActionType.AddRoles:
                        return AddRolesAction.Preview(Context, scope.Repository, userKeys, vm.RolesToAdd).ToList().Select(p => new VMBulkUserPreview_Roles(p, vm.BulkAction.Value));
                    case BulkActionType.ExpireUserPassword:
                        // Expire, enable and disable share ModifyUsersAction; only the flag set in
                        // the options differs (password reset required, enabled true, enabled
                        // false).
                        var expireOptions = new ModifyUserOptions { RequiresPasswordResetStatus = true };
                        return ModifyUsersAction.Preview(Context, scope.Repository, userKeys, expireOptions).ToList().Select(p => new VMBulkUserPreview_ModifyUsers(p, vm.BulkAction.Value));
                    case BulkActionType.EnableUser:
                        var enableOptions = new ModifyUserOptions { EnabledStatus = true };
                        return ModifyUsersAction.Preview(Context, scope.Repository, userKeys, enableOptions).ToList().Select(p => new VMBulkUserPreview_ModifyUsers(p, vm.BulkAction.Value));
                    case BulkActionType.DisableUser:
                        var disableOptions = new ModifyUserOptions { EnabledStatus = false };
                        return ModifyUsersAction.Preview(Context, scope.Repository, userKeys, disableOptions).ToList().Select(p => new VMBulkUserPreview_ModifyUsers(p, vm.BulkAction.Value));
                    case BulkActionType.RemoveRoles:
                        return RemoveRolesAction.Preview(Context, scope.Repository, userKeys, vm.RolesToRemove).ToList().Select(p => new VMBulkUserPreview_Roles(p, vm.BulkAction.Value));
                    case BulkActionType.SetPolicy:
                        return SetPoliciesAction.Preview(Context, scope.Repository, userKeys, vm.PolicyId).ToList().Select(p => new VMBulkUserPreview_SetPolicies(p));
                    case BulkActionType.DeleteUser:
                        // Delete needs no options, so null is passed.
                        return DeleteUsersAction.Preview(Context, scope.Repository, userKeys, null).ToList().Select(p => new VMBulkUserPreview_Delete(p));
                    case BulkActionType.SyncUser:
                        var syncOptions = new SyncOptions { SyncFields = vm.SyncFields, SyncGroups = vm.SyncGroups };
                        return SyncUsersAction.Preview(Context, scope.Repository, userKeys, syncOptions).ToList().Select(p => new VMBulkUserPreview_Sync(p));
                    default:
                        throw new InvalidOperationException($"Unknown bulk user operation: {vm.BulkAction}");
                }
            }

        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Execute")]
        public ActionResult ConfirmBulkAction(VMBulkActionPreview vm)
        {
            // Every case assigns results or the default throws, so results is always set after the
            // switch.
            IEnumerable<BulkExecuteResult> results;
            using (var scope = new DataScope())
            {
                // These cases mirror GeneratePreview and rebuild the options from the posted
                // preview fields. If one switch changes without the other, the executed change
                // would no longer match the preview.
                switch (vm.Action)
                {
                    case BulkActionType.AddRoles:
                        results = AddRolesAction.Execute(Context, scope.Repository, vm.UserIds, vm.RolesToAdd);
                        break;
                    case BulkActionType.RemoveRoles:
                        results = RemoveRolesAction.Execute(Context, scope.Repository, vm.UserIds, vm.RolesToRemove);
                        break;
                    case BulkActionType.ExpireUserPassword:
                        var expireOptions = new ModifyUserOptions { RequiresPasswordResetStatus = true };
                        results = ModifyUsersAction.Execute(Context, scope.Repository, vm.UserIds, expireOptions);
                        break;
                    case BulkActionType.EnableUser:
                        var enableOptions = new ModifyUserOptions { EnabledStatus = true };
                        results = ModifyUsersAction.Execute(Context, scope.Repository, vm.UserIds, enableOptions);
                        break;
                    case BulkActionType.DisableUser:
                        var disableOptions = new ModifyUserOptions { EnabledStatus = false };
                        results = ModifyUsersAction.Execute(Context, scope.Repository, vm.UserIds, disableOptions);
                        break;
                    case BulkActionType.SetPolicy:
                        results = SetPoliciesAction.Execute(Context, scope.Repository, vm.UserIds, vm.PolicyId);
                        break;
                    case BulkActionType.DeleteUser:
                        results = DeleteUsersAction.Execute(Context, scope.Repository, vm.UserIds, null);
                        break;
                    case BulkActionType.SyncUser:
                        var syncOptions = new SyncOptions { SyncFields = vm.SyncFields, SyncGroups = vm.SyncGroups };
                        results = SyncUsersAction.Execute(Context, scope.Repository, vm.UserIds, syncOptions);
                        break;
                    default:
                        throw new InvalidOperationException($"Unknown bulk user operation: {vm.Action}");
                }

                // Flush writes the pending changes before the scope is disposed.
                scope.Repository.Flush();
            }

            // Each message from the builder becomes its own alert. The redirect back to Bulk then
            // keeps a browser refresh from posting the execute request again.
            foreach (var message in ResultsMessageBuilder.GetResultsMessage(results, BeltaTor_Mvc_Resources.Users))
                AlertMessenger.Send(message);

            return RedirectToAction("Bulk");
        }

        [HttpPost]
        [OverrideableRoute("Read")]
        public ActionResult ReadFiltered([DataSourceRequest]DataSourceRequest request, VMUserListPrefilter vm)
        {
            // Invalid prefilter input goes back to the grid in data source format, with the model
            // state errors instead of rows.
            if (!ModelState.IsValid)
                return Json(ModelState.ToDataSourceResult());

            using (var scope = new ReadTransactionDataScope(RepoSource.Inherit<IUser>()))
            {
                // The result is discarded; the query only eager-loads roles with their child roles
                // into the scope before the filters are built.
                scope.Repository.Linq<IRole>().FetchMany(r => r.ChildRoles).ToList();
                var filters = UserFilters(vm, scope.Repository);
                var userQuery = scope.Repository.Linq<IUser>();
                // Aggregate chains one Where per filter, so all criteria are combined with AND.
                // For example, a name search "ann" plus status Disabled keeps only disabled users
                // whose user name or display name contains "ann". With no filters, the query
                // returns all users.
                var queryResult = filters.Any() 
                    ? filters.Aggregate(userQuery, (current, filter) => current.Where(filter)) 
                    : userQuery.Where(u => true);

                // Another discarded query, run to eager-load each matching user's direct roles
                // before the grid rows are built.
                queryResult.FetchMany(u => u.DirectRoles).ToList();
                // ToDataSourceResult applies the grid request's paging, sorting and filtering to
                // the projected rows.
                var dataSourceResult = VMUser_GridEntry.Query(scope.Repository, queryResult).ToDataSourceResult(request);
                return Json(dataSourceResult);
            }
        }

        /// <summary>
        /// Each filled-in criterion adds one predicate; empty criteria add none, so an empty
        /// prefilter yields an empty list.
        /// </summary>
        private IEnumerable<Expression<Func<IUser, bool>>> UserFilters(VMUserListPrefilter vm, DataRepository repo)
        {
            var filters = new List<Expression<Func<IUser, bool>>>();
            // Username
            if(!vm.UserNameSearch.IsNullOrWhiteSpace())
                filters.Add(u => u.UserName.ToLower().Contains(vm.UserNameSearch.ToLower()) || u.DisplayName.ToLower().Contains(vm.UserNameSearch.ToLower()));

            // Email
            if(!vm.EmailSearch.IsNullOrWhiteSpace())
                filters.Add(u => u.Email.ToLower().Contains(vm.EmailSearch.ToLower()));

            // Roles
            if (vm.RolesSearch != null && vm.RolesSearch.Any())
            {
                // Without inheritance, a user matches only by holding a searched role directly.
                if(!vm.IncludeInheritedRoles)
                    filters.Add(u => u.DirectRoles.Any(r => vm.RolesSearch.Contains(r.Id)));
                else
                {
                    // The list starts with the searched ids and gains the parent roles of each
                    // one, walked upward through ParentRoles. For example, searching R, where R's
                    // parent is P and P's parent is G, gives {R, P, G}, so a user who directly
                    // holds G also matches. Duplicate ids can appear but do not change the
                    // Contains test.
                    var roleIds = vm.RolesSearch.ToList();
                    foreach (var role in repo.Linq<IRole>().Where(r => vm.RolesSearch.Contains(r.Id)))
                    {
                        var addRoles = role.ParentRoles.SelectManyRecursiveCyclic(x => x.ParentRoles);
                        roleIds.AddRange(addRoles.Select(r => r.Id));
                    }

                    filters.Add(u => u.DirectRoles.Any(r => roleIds.Contains(r.Id)));

                }
            }

            // Permissions
            if (vm.PermissionsSearch != null && vm.PermissionsSearch.Any())
            {
                // The permission test runs through GetDirectPermissions on each listed role. The
                // roles found here, plus their parent chains, form the set a user's direct roles
                // must hit. If no role grants a searched permission, roleIds stays empty and no
                // user matches.
                var directRoles = repo.List<IRole>().Where(r => r.GetDirectPermissions().Any(p => vm.PermissionsSearch.Contains(p.Identifier)));
                var roleIds = directRoles.Select(r => r.Id).ToList();

                foreach (var role in directRoles)
                {
                    var addRoles = role.ParentRoles.SelectManyRecursiveCyclic(x => x.ParentRoles);
                    roleIds.AddRange(addRoles.Select(r => r.Id));
                }

                filters.Add(u => u.DirectRoles.Any(r => roleIds.Contains(r.Id)));
            }

            // Status Dropdown
            if (vm.StatusSearch != null)
            {
                // Disconnected means the user has a directory but no unique directory id (null or
                // empty). Enabled is built to exclude each other state: it requires the user to be
                // connected or without a directory, not disabled, confirmed, and not locked out. A
                // user counts as not locked out when the lockout end is null or already passed. A
                // status value not listed adds no filter.
                switch (vm.StatusSearch.Value)
                {
                    case SortableUserStatus.Disconnected:
                        filters.Add(u => u.Directory != null && (u.Info.UniqueDirectoryId == null || u.Info.UniqueDirectoryId == string.Empty));
                        break;
                    case SortableUserStatus.Disabled:
                        filters.Add(u => u.Info.Disabled);
                        break;
                    case SortableUserStatus.LockedOut:
                        // DateTimeOffset.Now is read when the query runs, so a lockout ending in
                        // the past no longer matches.
                        filters.Add(u => u.Info.LockoutEndDate > DateTimeOffset.Now);
                        break;
                    case SortableUserStatus.Unconfirmed:
                        filters.Add(u => !u.Info.RegistrationConfirmed);
                        break;
                    case SortableUserStatus.Enabled:
                        filters.Add(u => (u.Directory == null || (u.Info.UniqueDirectoryId != null && u.Info.UniqueDirectoryId != string.Empty)) && !u.Info.Disabled && u.Info.RegistrationConfirmed && (u.Info.LockoutEndDate == null || u.Info.LockoutEndDate <= DateTimeOffset.Now));
                        break;
                }
            }

            // Directory Checkbox
            if (vm.UserDirectorySearch != null)
            {
                // JustDir keeps directory users and JustNonDir keeps the rest; any other value
                // leaves directory membership unfiltered.
                switch (vm.UserDirectorySearch)
                {
                    case SortableDirectoryStatus.JustDir:
                        filters.Add(r => r.Directory != null);
                        break;
                    case SortableDirectoryStatus.JustNonDir:
                        filters.Add(r => r.Directory == null);
                        break;
                }
            }
            // The caller applies the returned predicates in order with Where.
            return filters;
        }
    }
}
