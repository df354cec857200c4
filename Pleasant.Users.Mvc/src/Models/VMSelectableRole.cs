/*
 * One selectable row for a role: Id and Name are mapped from IRole, and the caller sets Selected.
 */
using System.ComponentModel;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Users.Mvc.Models {
  public class VMSelectableRole : VMBase<VMSelectableRole, IRole> {
    ModelMap IdMap;
    ModelMap NameMap;

    [ReadOnly(true)]
    public string Name { get; set; }
    public bool Selected { get; set; }

    public VMSelectableRole() : base(true) {
      IdMap = ModelMap(m => m.Id);
      NameMap = ModelMap(m => m.Name);
    }
  }
}
