/*
 * Read-only view of one permission as a role sees it. FromRole gathers the role's direct
 * permissions plus those of the roles SelectManyRecursiveCyclic collects through ChildRoles. It
 * maps each permission to this view model and flags which ones the role holds directly, then sorts
 * the result with CompareTo. IdMap ties Id to the permission Identifier.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Authorization;
using Pleasant.Extensions;

namespace BeltaTor.Mvc.Models.Role
{
    [ReadOnly(true)]
    public class VMRole_PermissionInfo : VMBaseGeneric<VMRole_PermissionInfo, Permission, string>, IComparable<VMRole_PermissionInfo>
    {
        private ModelMap IdMap;

        private ModelMap NameMap;

        private ModelMap CategoryMap;

        public string Name { get; set; }

        public IEnumerable<string> Category { get; set; }

        public bool DirectPermission { get; set; }

        public VMRole_PermissionInfo() : base(true)
        {
            IdMap = ModelMap(m => m.Identifier);
            NameMap = ModelMap(m => m.Name);
            CategoryMap = ModelMap(m => m.Category);
        }

        /// <summary>
        /// A model counts as existing only when Id is non-empty.
        /// </summary>
        protected override bool ModelExists()
        {
            return !string.IsNullOrEmpty(Id);
        }

        public static IEnumerable<VMRole_PermissionInfo> FromRole(BeltaTor.Model.IRole role)
        {
            var permissions = role.GetDirectPermissions().ToList();
            var childRoles = role.ChildRoles.SelectManyRecursiveCyclic(x => x.ChildRoles);
            permissions.AddRange(childRoles.SelectMany(x => x.GetDirectPermissions()));
            // Distinct uses Permission's default equality to drop repeats from the merged direct
            // and child lists.
            permissions = permissions.Distinct().ToList();
            var ret = VMRole_PermissionInfo.FromModel(permissions).ToList();
            // Marks an entry direct when its Id matches an Identifier in the role's own
            // permissions. GetDirectPermissions is called again for each entry.
            ret.ForEach(x => x.DirectPermission = role.GetDirectPermissions().Any(r => r.Identifier == x.Id));
            ret.Sort();
            return ret;
        }

        /// <summary>
        /// Orders first by Category joined with ':' (case-insensitive, null treated as empty). Ties
        /// put direct permissions first, because other is compared to this, which reverses bool
        /// order. Remaining ties sort by Name. For example, of two entries in A:B, the direct one
        /// sorts before the inherited one.
        /// </summary>
        public int CompareTo(VMRole_PermissionInfo other)
        {
            var ret = String.Compare(String.Join(":", Category ?? Enumerable.Empty<string>()), String.Join(":", other.Category ?? Enumerable.Empty<string>()), StringComparison.InvariantCultureIgnoreCase);
            if (ret == 0)
            {
                ret = other.DirectPermission.CompareTo(DirectPermission);
                if (ret == 0)
                    ret = String.Compare(Name, other.Name, StringComparison.InvariantCultureIgnoreCase);
            }
            return ret;
        }
    }
}
