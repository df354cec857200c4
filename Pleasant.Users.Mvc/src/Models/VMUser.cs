/*
 * View model of a user. FullName is editable, while Username and RolesHtml are marked read-only.
 * Loading turns the names of the user's direct roles into HTML-encoded lines.
 */
using System.ComponentModel;
using System.Linq;
using System.Web;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Users.Mvc.Models { 
  public class VMUser : VMBase<VMUser, IUser> {
    ModelMap IdMap;
    ModelMap FullNameMap;
    ModelMap UsernameMap;

    public string FullName { get; set; }

    [ReadOnly(true)]
    public string Username { get; set; }

    [ReadOnly(true)]
    public string RolesHtml { get; set; }

    protected override void DoSpecialLoadFromModel(IUser model) {
      // Encoding each role name before it is joined keeps markup in a name from being rendered.
      // Each name ends with "<br/>" so it appears on its own line.
      RolesHtml = model.DirectRoles.Select(r => HttpUtility.HtmlEncode(r.Name) + "<br/>").StringJoin("");
    }

    public VMUser() : base(true) {
      // You can query against expressions rather than just property names
      IdMap = ModelMap(u => u.Id);
      FullNameMap = ModelMap(u => u.FullName);
      UsernameMap = ModelMap(u => u.Username);
    }
  }
}
