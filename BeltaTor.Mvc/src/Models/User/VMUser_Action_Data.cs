/*
 * Read-only data for user actions. Constructor maps supply the Id, an HTML-encoded user name and a
 * stored-credentials flag. DoSpecialLoadFromModel runs the base load first and then attaches role
 * information built by VMUser_RoleInfo.FromModel.
 */
using Pleasant.Web.Mvc.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.User
{
  [ReadOnly(true)]
  public class VMUser_Action_Data : VMBase<VMUser_Action_Data, IUser>
  {
    private ModelMap IdMap;
    private ModelMap UserNameMap;
    private ModelMap HasStoredCredentialsMap;

    public IEnumerable<VMUser_RoleInfo> Roles { get; set; }

    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AccountName")]
    public string UserName { get; set; }

    public bool HasStoredCredentials { get; set; }

    protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
    {
      // Calling the base first keeps whatever loading it does before Roles is added.
      base.DoSpecialLoadFromModel(model, displayFieldsOnly);
      this.Roles = VMUser_RoleInfo.FromModel(model);
    }

    public VMUser_Action_Data()
      : base(true)
    {
      this.IdMap = ModelMap(m => m.Id);
      // The user name is HTML-encoded at mapping time, so views must print it without encoding it
      // a second time. (HttpUtility's encoder: Mono's System.Web has no AntiXssEncoder.)
      this.UserNameMap = ModelMap(m => System.Web.HttpUtility.HtmlEncode(m.UserName));
      // The flag is true only when the user has a directory and that directory either allows
      // default credentials or has a non-empty Username. A null Directory gives false, as does
      // AllowDefaultCredentials false with no Username.
      this.HasStoredCredentialsMap = ModelMap(
        m => m.Directory != null
          && (m.Directory.AllowDefaultCredentials
            || !string.IsNullOrEmpty(m.Directory.Username)
          )
        );
    }
  }
}
