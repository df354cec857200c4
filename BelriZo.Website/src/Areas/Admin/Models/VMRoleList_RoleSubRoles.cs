/*
 * View models for choosing which roles are direct sub-roles of a role, plus a create form that
 * only takes a required name. VMRoleList_RoleSubRoles loads one checkbox entry per candidate role
 * through FromRepo and, on save, rewrites the model's ChildRoles so they match the checked entries
 * by Id.
 */
using System;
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
   public class VMRoleList_RoleSubRoles_Role : VMBase<VMRoleList_RoleSubRoles_Role, IRole>
   {
      private ModelMap IdMap;
      private ModelMap NameMap;

      public bool Selected { get; set; }
      [ReadOnly(true)]
      public string Name { get; set; }

      public VMRoleList_RoleSubRoles_Role() : base(true)
      {
         IdMap = ModelMap(m => m.Id);
         NameMap = ModelMap(m => m.Name);
      }

      public static IList<VMRoleList_RoleSubRoles_Role> FromRepo(DataRepository repo, IRole role)
      {
         // Candidates leave out the role itself and any role for which
         // ContainsSubRoleRecursive(role.Id) is true.
         var allRoles = repo.List<IRole>().Where(r=>r.Id != role.Id && !r.ContainsSubRoleRecursive(role.Id));
         // Deferred query: Contains below reads role.ChildRoles again for each candidate.
         var childRoleIds = role.ChildRoles.Select(r => r.Id);

         var result = new List<VMRoleList_RoleSubRoles_Role>();

         foreach (var r in allRoles)
         {
            var vm = FromModel(r);
            vm.Selected = childRoleIds.Contains(r.Id);
            result.Add(vm);
         }

         return result;
      }
   }

   public class VMRoleList_RoleSubRoles : VMBase<VMRoleList_RoleSubRoles, IRole>
   {
      private ModelMap IdMap;
      private ModelMap NameMap;

      [ReadOnly(true)]
      public string Name { get; set; }

      public IList<VMRoleList_RoleSubRoles_Role> SubRoles { get; set; }

      public VMRoleList_RoleSubRoles() : base(true)
      {
         IdMap = ModelMap(m => m.Id);
         NameMap = ModelMap(m => m.Name);
      }

      protected override void DoSpecialLoadFromModel(IRole model)
      {
         using (DataScope ds = new DataScope())
         {
            SubRoles = VMRoleList_RoleSubRoles_Role.FromRepo(ds.Repository, model);       
         }
      }

      protected override void DoSpecialSaveToModel(IRole model)
      {
         using (DataScope ds = new DataScope())
         {
            // Except is deferred, so it is evaluated against ChildRoles after RemoveMatching;
            // removed roles fall back into this set but are not re-added because they are
            // unchecked.
            var unselectedRoles = ds.Repository.List<IRole>().Except(model.ChildRoles);

            // Example: children {A,B}, checked {B,C}: A is removed, B is kept, and C is added
            // below.
            model.ChildRoles.RemoveMatching(r => !SubRoles.Any(sr => sr.Selected && sr.Id == r.Id));
            model.ChildRoles.AddRange(unselectedRoles.Where(r => SubRoles.Any(sr => sr.Selected && sr.Id == r.Id)));    
         }
      }
   }

   /// <summary>
   /// Create form with only a Name map and no Id map.
   /// </summary>
   public class VMRoleList_NewRole : VMBase<VMRoleList_NewRole, IRole>
   {
      private ModelMap NameMap;

      [System.ComponentModel.DataAnnotations.Required]
      public string Name { get; set; }

      public VMRoleList_NewRole() : base(true)
      {
         NameMap = ModelMap(m => m.Name);
      }
   }
}
