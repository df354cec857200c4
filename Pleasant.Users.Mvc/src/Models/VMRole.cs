/*
 * View model of a role for display: the constructor registers ModelMap entries for Id and Name,
 * and loading builds two HTML strings from the role's child roles and permissions.
 */
using System.ComponentModel;
using System.Linq;
using System.Web;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Users.Mvc.Models {
  public class VMRole : VMBase<VMRole, IRole> {
    ModelMap IdMap;
    ModelMap NameMap;

    public string Name { get; set; }
    
    [ReadOnly(true)]
    public string SubRolesHtml { get; set; }

    [ReadOnly(true)]
    public string PermissionsHtml { get; set; }

    protected override void DoSpecialLoadFromModel(IRole model) {
      // Each name is HTML-encoded before "<br/>" is added, so markup in a name shows as text and
      // each name sits on its own line.
      SubRolesHtml = model.ChildRoles.Select(p => HttpUtility.HtmlEncode(p.Name) + "<br/>").StringJoin("");
      PermissionsHtml = model.Permissions.Select(p => HttpUtility.HtmlEncode(p.Name) + "<br/>").StringJoin("");
    }

    public VMRole() : base(true) {
      IdMap = ModelMap(m => m.Id);
      NameMap = ModelMap(m => m.Name);
    }
  }
}
