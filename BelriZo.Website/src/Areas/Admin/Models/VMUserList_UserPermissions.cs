/*
 * Fills a user's permission view with three lists: every credential group tree, the flat set of
 * groups and credentials the user can reach, and what comes only through the user's roles. The
 * constructor maps Id, FullName and Username from IUser. DoSpecialLoadFromModel builds the lists
 * inside one DataScope.
 */
using BelriZo.Data;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using Pleasant;
using MelveTec;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMUserList_UserPermissions : VMBase<VMUserList_UserPermissions, IUser>
    {
        private ModelMap IdMap;

        private ModelMap NameMap;

        private ModelMap UsernameMap;

        [ReadOnly(true)]
        public string Name { get; set; }

        [ReadOnly(true)]
        public string Username { get; set; }

        public IList<VMUserList_UserPermissions_Permission> AllPasswords { get; set; }

        public IList<VMUserList_UserPermissions_Permission> UserPasswords { get; set; }

        public IList<VMUserList_UserPermissions_Permission> SubRolesOnlyPasswordsAndGroups { get; set; }

        public VMUserList_UserPermissions() : base(true)
        {
            IdMap = VMBaseDynamic<VMUserList_UserPermissions, IUser>.ModelMap((IUser m) => m.Id);
            NameMap = VMBaseDynamic<VMUserList_UserPermissions, IUser>.ModelMap((IUser m) => m.FullName);
            UsernameMap = VMBaseDynamic<VMUserList_UserPermissions, IUser>.ModelMap((IUser m) => m.Username);
        }

        protected override void DoSpecialLoadFromModel(IUser model)
        {
            // The role and group sequences below are lazy LINQ queries and are enumerated several
            // times; each result is turned into a list before the scope is disposed.
            using (DataScope dataScope = new DataScope())
            {
                // Only root groups are fetched; FromModel with ignoreChildren false rebuilds the
                // nested tree from them.
                var list = dataScope.Repository.Linq<ICredentialGroup>()
                    .Where((ICredentialGroup cg) => cg.Parent == null)
                    .ToList<ICredentialGroup>();
                AllPasswords = VMUserList_UserPermissions_Permission.FromModel(null, list, false);
                // Flattens each role's groups with all their descendant groups.
                var roleGroups = model.Roles.Cast<IRole>()
                    .SelectMany((IRole r) => r.CredentialGroups.SelectManyRecursive((ICredentialGroup cg) => cg.Children));
                var roleCredentials = model.Roles.Cast<IRole>()
                    .SelectMany((IRole r) => r.Credentials);
                // Merges the user's directly assigned groups, flattened the same way, with the
                // role groups; Distinct drops a group reached both ways.
                var groups = model.CredentialGroups.SelectManyRecursive((ICredentialGroup cg) => cg.Children)
                    .Concat(roleGroups)
                    .Distinct<ICredentialGroup>();
                // Example: user holds credential A directly, group G holds A and B, and a role
                // grants B; the result is the single set {A, B}.
                var credentials = model.Credentials
                    .Concat(groups.SelectMany((ICredentialGroup cg) => cg.Credentials))
                    .Concat(roleCredentials)
                    .Distinct<ICredential>();
                // ignoreChildren true makes this a flat list of groups then credentials, with
                // deleted items removed by FromModel.
                UserPasswords = VMUserList_UserPermissions_Permission.FromModel(credentials, groups, true);
                var roleGroupPermissions = from cg in roleGroups
                                           select new VMUserList_UserPermissions_Permission
                                           {
                                               Id = cg.Id,
                                               IsGroup = true,
                                               Name = cg.Name
                                           };
                // Built without FromModel, so deleted items are kept and there is no Distinct: a
                // credential granted by two roles appears twice.
                SubRolesOnlyPasswordsAndGroups = roleGroupPermissions.Concat(from c in roleCredentials.Concat(roleGroups.SelectMany((ICredentialGroup cg) => cg.Credentials))
                                                                             select new VMUserList_UserPermissions_Permission
                                                                             {
                                                                                 Id = c.Id,
                                                                                 IsGroup = false,
                                                                                 Name = c.Name
                                                                             }).ToList<VMUserList_UserPermissions_Permission>();
            }
        }
    }
}
