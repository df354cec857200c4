/*
 * Builds a checklist view model for one role's permissions. DoSpecialLoadFromModel makes one
 * VMSelectablePermission for each permission in PermissionSetupScope.AvailablePermissions and
 * marks the ones the role already holds.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Users;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Users.Mvc.Models {
  public class VMSelectPermissions : VMBase<VMSelectPermissions, IRole> {
    ModelMap IdMap;
    ModelMap NameMap;

    [ReadOnly(true)]
    public string Name { get; set; }
    public IList<VMSelectablePermission> Permissions { get; set; }

    protected override void DoSpecialLoadFromModel(IRole model) {
      Permissions = new List<VMSelectablePermission>();
      foreach (IPermission p in PermissionSetupScope.AvailablePermissions) {
        VMSelectablePermission vmPerm = new VMSelectablePermission();
        vmPerm.Identifier = p.Identifier;
        vmPerm.Name = p.Name;
        vmPerm.Description = p.Description;
        // Matching is by Identifier, not by object reference. A permission the role holds that is
        // missing from AvailablePermissions does not appear in the list at all.
        vmPerm.Selected = model.Permissions.Any(permission => permission.Identifier == vmPerm.Identifier);
        Permissions.Add(vmPerm);
      }
    }

    public VMSelectPermissions() : base(true) {
      IdMap = ModelMap(m => m.Id);
      NameMap = ModelMap(m => m.Name);
    }
  }
}
