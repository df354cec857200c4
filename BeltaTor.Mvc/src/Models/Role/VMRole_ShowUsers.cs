/*
 * Read-only view of a role's members. It lists direct users and users inherited through the role
 * as directory-qualified names. The constructor registers maps for Id and Name, and
 * DoSpecialLoadFromModel fills the two lists.
 */
using BeltaTor.Mvc.Localization;
using BeltaTor.Model;
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace BeltaTor.Mvc.Models.Role
{
  [ReadOnly(true)]
  public class VMRole_ShowUsers : VMBase<VMRole_ShowUsers, IRole>
  {
    private ModelMap IdMap;
    private ModelMap NameMap;

    public string Name { get; set; }

    public IList<string> DirectUserNames { get; set; }

    public IList<string> InheritedUserNames { get; set; }

    protected override void DoSpecialLoadFromModel(IRole role, bool displayFieldsOnly)
    {
      // Sorting uses the plain UserName, but the list shows the qualified name. So "alice" sorts
      // before "bob" whatever directory prefix each one carries.
      this.DirectUserNames = role.DirectUsers.OrderBy(m => m.UserName).Select(m => m.DirectoryQualifiedName()).ToList();
      this.InheritedUserNames = role.GetInheritedUsers<IUser>().OrderBy(m => m.UserName).Select(m => m.DirectoryQualifiedName()).ToList();
    }

    public VMRole_ShowUsers()
      : base(true)
    {
      this.IdMap = ModelMap(m => m.Id);
      this.NameMap = ModelMap(m => m.DirectoryQualifiedName());
    }
  }
}
