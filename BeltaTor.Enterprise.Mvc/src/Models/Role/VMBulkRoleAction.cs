/*
 * Form model for a bulk action on several roles. The constructor loads the chosen roles sorted by
 * name, each marked Selected. It also builds pick lists of the users and sub-roles attached
 * directly to any of those roles. The posted form carries the chosen action and the id or
 * permission lists for that action.
 */
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;

namespace BeltaTor.Enterprise.Mvc.Models.Role
{
    public class VMBulkRoleAction
    {
        /// <summary>
        /// Leaves every list null, so callers must handle null Roles and action lists.
        /// </summary>
        public VMBulkRoleAction()
        {

        }

        public VMBulkRoleAction(IEnumerable<BeltaTor.Model.IRole> roles)
        {
            // Full-field loading runs DoSpecialLoadFromModel, which sets Selected to true for each
            // role.
            Roles = VMBaseDynamic<VMBulkRoleAction_Role, BeltaTor.Model.IRole>
                .FromModel(roles)
                .OrderBy(r => r.Name)
                .ToList();
            RemoveDirectUsers = GetUsers(roles);
            RemoveDirectSubRoles = GetRoles(roles);
        }

        /// <summary>
        /// Merges the direct users of all roles. Distinct uses the user type's default equality, so
        /// a user shared by two roles appears once only if those objects compare equal. The list is
        /// sorted by display name, then by user name.
        /// </summary>
        private static IEnumerable<VMBulkDropDownItem> GetUsers(IEnumerable<BeltaTor.Model.IRole> roles)
        {
            return
                roles.SelectMany(x => x.DirectUsers)
                    .Distinct()
                    .OrderBy(x => x.DisplayName)
                    .ThenBy(x => x.UserName)
                    .Select(
                        x =>
                            new VMBulkDropDownItem
                            {
                                DisplayName = x.DisplayName,
                                UserName = x.UserName,
                                Id = x.Id
                            })
                    .ToList();
        }

        private static IEnumerable<SelectListItem> GetRoles(IEnumerable<BeltaTor.Model.IRole> roles)
        {
            // Only child roles whose Directory is null are offered for removal. The Guid id is
            // stored as text, so the posted value must be parsed back.
            return
                roles.SelectMany(x => x.ChildRoles)
                    .Where(x => x.Directory == null)
                    .Distinct()
                    .OrderBy(x => x.Name)
                    .Select(
                        x =>
                            new SelectListItem
                            {
                                Text = x.Name,
                                Value = x.Id.ToString()
                            })
                    .ToList();
        }

        public IList<VMBulkRoleAction_Role> Roles { get; set; }

        [ReadOnly(true)]
        public IEnumerable<VMBulkDropDownItem> RemoveDirectUsers { get; set; }

        [ReadOnly(true)]
        public IEnumerable<SelectListItem> RemoveDirectSubRoles { get; set; }

        /// <summary>
        /// Nullable with Required, so a form posted with no action fails validation instead of
        /// silently taking the enum default.
        /// </summary>
        [Required]
        public BulkRoleActionType? BulkAction { get; set; }

        /// <summary>
        /// Each list serves only the matching bulk action and may be null when another action is
        /// chosen.
        /// </summary>
        public IList<System.Guid> RolesToAdd { get; set; }
        public IList<System.Guid> RolesToRemove { get; set; }
        public IList<System.Guid> UsersToAdd { get; set; }
        public IList<System.Guid> UsersToRemove { get; set; }
        public IList<string> PermissionsToAdd { get; set; }
        public IList<string> PermissionsToRemove { get; set; }
    }
}
