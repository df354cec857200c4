/*
 * Builds the permission view of one role: every top-level credential group, everything the role
 * reaches directly, through its groups or through its direct child roles, and everything reached
 * through child roles. Only Id and Name are mapped; the three lists are filled in
 * DoSpecialLoadFromModel inside one DataScope.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MelveTec;
using Pleasant.Extensions;
using BelriZo.Data;
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel;
using SelviTia.Support.Wpf;

namespace BelriZo.Website.Areas.Admin.Models
{
   public class VMRoleList_RolePermissions : VMBase<VMRoleList_RolePermissions, IRole>
   {
      private ModelMap IdMap;
      private ModelMap NameMap;

      [ReadOnly(true)]
      public string Name { get; set; }

      public IList<VMRoleList_RolePermissions_Permission> AllPasswords { get; set; }
      public IList<VMRoleList_RolePermissions_Permission> RolePasswords { get; set; }
      public IList<VMRoleList_RolePermissions_Permission> SubRolesOnlyPasswordsAndGroups { get; set; }

      public VMRoleList_RolePermissions() : base(true)
      {
         IdMap = ModelMap(m => m.Id);
         NameMap = ModelMap(m => m.Name);
      }

      protected override void DoSpecialLoadFromModel(IRole model)
      {
         using (DataScope ds = new DataScope())
         {
            // Parent == null keeps only root groups, so AllPasswords starts from the tops of the
            // group trees.
            var allGroups = ds.Repository.Linq<ICredentialGroup>().Where(cg => cg.Parent == null).ToList();

            AllPasswords = VMRoleList_RolePermissions_Permission.FromModel(null, allGroups, false);

            // Only direct child roles are visited; each child's groups are expanded through
            // Children, but the child's own sub-roles are not followed.
            IEnumerable<ICredentialGroup> subRoleGroups = model.ChildRoles.SelectMany
               (r => r.CredentialGroups.SelectManyRecursive(cg => cg.Children));

            IEnumerable<ICredential> subRoleCredentials = model.ChildRoles.SelectMany
               (r => r.Credentials);

            IEnumerable<ICredentialGroup> myGroups =
               model.CredentialGroups.SelectManyRecursive(cg => cg.Children).Concat(subRoleGroups).Distinct();

            // Distinct makes a credential held by the role and also by one of its groups appear
            // once.
            IEnumerable<ICredential> myCredentials = 
               model.Credentials.Concat(myGroups.SelectMany(cg => cg.Credentials)).Concat(subRoleCredentials).Distinct();

            RolePasswords = VMRoleList_RolePermissions_Permission.FromModel(myCredentials, myGroups, true);

            var subRoleOnlyGroups = subRoleGroups.Select(cg=>new VMRoleList_RolePermissions_Permission{ Id = cg.Id, IsGroup = true, Name = cg.Name});

            // No Distinct is applied here, so a credential a child role holds directly and also
            // through one of its groups appears twice; items the role also holds itself stay in
            // the list.
            SubRolesOnlyPasswordsAndGroups = subRoleOnlyGroups.Concat(subRoleCredentials.Concat(subRoleGroups.SelectMany(cg=>cg.Credentials)).Select(c=>new VMRoleList_RolePermissions_Permission{Id=c.Id, IsGroup=false, Name=c.Name})).ToList();
         }
      }

   }
}
