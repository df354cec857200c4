/*
 * Turns credential groups and credentials into a tree of permission view models, and lists which
 * roles grant a given permission. FromModel places non-deleted groups before non-deleted
 * credentials at each level. It recurses into each group's own credentials and subgroups to fill
 * Children. GetRoleNamesForCredentialAccessByRoleId opens its own DataScope to load a role and
 * search its child-role hierarchy.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using BelriZo.Data;
using System.Collections.Generic;
using Pleasant.Web.Mvc;
using Pleasant;
using Pleasant.Web.Mvc.ViewModel;
using System.Linq;
using MelveTec;
using Pleasant.Extensions;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMRoleList_RolePermissions_Permission
    {
        public Guid Id { get; set; }

        [ReadOnly(true)]
        public string Name { get; set; }

        public IList<VMRoleList_RolePermissions_Permission> Children { get; set; }

        [ReadOnly(true)]
        public bool IsGroup { get; set; }

        /// <summary>
        /// Either argument may be null and is then skipped, so FromModel(null, null) gives an empty
        /// list; ignoreChildren only stops recursion at this call's level, since the recursive call
        /// uses the default false.
        /// </summary>
        public static IList<VMRoleList_RolePermissions_Permission> FromModel(IEnumerable<ICredential> credentials, IEnumerable<ICredentialGroup> credentialGroups, bool ignoreChildren = false)
        {
            var list = new List<VMRoleList_RolePermissions_Permission>();
            if (credentialGroups != null) {
                list.AddRange(
                    from cg in Enumerable.Where(credentialGroups, cg => !cg.Deleted)
                    select new VMRoleList_RolePermissions_Permission
                    {
                        Id = cg.Id,
                        IsGroup = true,
                        Name = cg.Name,
                        Children = (ignoreChildren ? null : FromModel(cg.Credentials, cg.Children))
                    }
                );
            }
            // Leaf entries have Children left null rather than an empty list.
            if (credentials != null) {
                list.AddRange(
                    from c in Enumerable.Where(credentials, cg => !cg.Deleted)
                    select new VMRoleList_RolePermissions_Permission {
                        Id = c.Id,
                        IsGroup = false,
                        Name = c.Name
                    }
                );
            }
            return list;
        }

        /// <summary>
        /// A role is named if Id matches one of its direct credentials, any credential inside its
        /// groups or their descendant groups, or the Id of one of those groups. Only roles reached
        /// from iRole.ChildRoles are tested, not iRole itself. Matching names are returned joined
        /// with ", ".
        /// </summary>
        public string GetRoleNamesForCredentialAccessByRoleId(Guid roleId)
        {
            using (DataScope dataScope = new DataScope()) {
                IRole iRole = dataScope.Repository.Single<IRole>(roleId);
                return Enumerable.Where(
                    iRole.ChildRoles.SelectManyRecursive(r => r.ChildRoles), 
                    r => Enumerable.Contains( Enumerable.Select(r.Credentials, c => c.Id), 
                    Id) || Enumerable.Contains(Enumerable.Select(Enumerable.SelectMany(r.CredentialGroups.SelectManyRecursive(cg => cg.Children), cg => cg.Credentials), c => c.Id), 
                    Id) || Enumerable.Contains(Enumerable.Select(r.CredentialGroups.SelectManyRecursive(cg => cg.Children), cg => cg.Id), 
                    Id)).Select(r => r.Name).StringJoin(", ");
            }
        }
    }
}
