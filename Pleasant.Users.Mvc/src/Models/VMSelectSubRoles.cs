using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MelveTec;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Users.Mvc.Models
{
  /// <summary>
  /// Lists every role except the loaded one as a check box, pre-ticking those already among its
  /// direct child roles.
  /// </summary>
  public class VMSelectSubRoles : VMBase<VMSelectSubRoles, IRole>
  {
    private ModelMap IdMap;
    private ModelMap NameMap;

    public VMSelectSubRoles() : base(true)
    {
      IdMap = ModelMap(m => m.Id);
      NameMap = ModelMap(m => m.Name);
    }

    [ReadOnly(true)]
    public string Name { get; set; }

    public IList<VMSelectableRole> Roles { get; set; }

    protected override void DoSpecialLoadFromModel(IRole model)
    {
      using (var scope = new DataScope()) // Don't use DataScopeWithTransaction since this is a view-only operation.
      {
        var allRoles = scope.Repository.List<IRole>();
        // Don't allow setting sub-roles to itself, since that would create an infinite loop.
        Roles = VMSelectableRole.FromModel(allRoles.Where(r => r.Id != model.Id)).ToList();
        foreach (var selectableRole in Roles)
        {
          // Matched by Id, since the child roles and this list are loaded through different
          // scopes.
          if (model.ChildRoles.Any(r => r.Id == selectableRole.Id))
          {
            selectableRole.Selected = true;
          }
        }
      }
    }
  }
}
