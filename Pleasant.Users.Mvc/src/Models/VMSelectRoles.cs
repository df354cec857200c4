/*
 * Builds a view model of a user with a checklist of every role. Loading reads all IRole records
 * inside a DataScope and wraps each one as a VMSelectableRole. It then flags the roles found among
 * the user's DirectRoles.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MelveTec;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Users.Mvc.Models {
  public class VMSelectRoles : VMBase<VMSelectRoles, IUser> {
    ModelMap IdMap;
    ModelMap FullNameMap;
    ModelMap UsernameMap;

    [ReadOnly(true)]
    public string FullName { get; set; }

    [ReadOnly(true)]
    public string Username { get; set; }

    public IList<VMSelectableRole> Roles { get; set; }

    protected override void DoSpecialLoadFromModel(IUser model) {
      // The scope is disposed when loading ends, so ToList materialises the roles while it is
      // still open.
      using (DataScope scope = new DataScope()) {
        Roles = VMBaseDynamic<VMSelectableRole,IRole>.FromModel(scope.Repository.List<IRole>()).ToList();

        // Only DirectRoles are compared, by Id. Every other role keeps Selected at its default of
        // false.
        foreach (VMSelectableRole r in Roles) {
          if (model.DirectRoles.Any(p => p.Id == r.Id))
            r.Selected = true;
        }
      }
    }

    public VMSelectRoles() : base(true) {
      // You can query against expressions rather than just property names
      IdMap = ModelMap(m => m.Id);
      FullNameMap = ModelMap(m => m.FullName);
      UsernameMap = ModelMap(m => m.Username);
    }
  }
}
