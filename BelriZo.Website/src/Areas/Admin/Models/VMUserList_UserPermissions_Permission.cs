using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BelriZo.Data;
using System.ComponentModel;
using BelriZo.Data;
using MelveTec;
using Pleasant.Extensions;
using BelriZo.Data;

namespace BelriZo.Website.Areas.Admin.Models
{
  /// <summary>
  /// Represents a hierarcichal view model for hosting Managable credentials in an treeview format
  /// configured with check boxes
  /// </summary>
  public class VMUserList_UserPermissions_Permission
  {
    /// <summary>
    /// The Credential Group / Credential ID
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// The Text Shown in Tree View
    /// </summary>
    [ReadOnly(true)]
    public string Name { get; set; }

    /// <summary>
    /// Children of the Credential Group / Credential.  Will include
    /// both Credential Groups as well as Credentials
    /// </summary>
    public IList<VMUserList_UserPermissions_Permission> Children { get; set; }

    /// <summary>
    /// Used as a flag to differentiate
    /// if the source object was a Credential or a Group
    /// </summary>
    [ReadOnly(true)]
    public Boolean IsGroup { get; set; }

    /// <summary>
    /// Constructs a hierarchial vew model tree documenting each
    /// credential.
    /// Great for when enumerated via the UI
    /// </summary>
    /// <param name="credentials">The ungrouped credentials</param>
    /// <param name="credentialGroups">Any Overall Credential Group Heirarchy</param>
    public static IList<VMUserList_UserPermissions_Permission> FromModel(IEnumerable<ICredential> credentials, IEnumerable<ICredentialGroup> credentialGroups, bool ignoreChildren = false)
    {
      var retVal = new List<VMUserList_UserPermissions_Permission>();
      // Groups come before loose credentials at every level. Deleted groups are dropped along with
      // everything beneath them. A null input just adds nothing.
      if (credentialGroups != null)
        retVal.AddRange(credentialGroups.Where(cg=>!cg.Deleted).Select(cg =>
        new VMUserList_UserPermissions_Permission
          {
            Id = cg.Id,
            IsGroup = true,
            Name = cg.Name,
            Children = ignoreChildren ? null  : FromModel(cg.Credentials, cg.Children)
          }));
      if (credentials != null)
        retVal.AddRange(credentials.Where(cg => !cg.Deleted).Select(c =>
            new VMUserList_UserPermissions_Permission
            {
              Id = c.Id,
              IsGroup = false,
              Name = c.Name
            }));

      return retVal;
    }

    public string GetRoleNamesForCredentialAccessByUserId(Guid userId)
    {
      using (var scope = new DataScope())
      {
        var user =  scope.Repository.Single<IUser>(userId);
        // A role is listed if it grants this item directly, grants a group whose nested groups
        // hold it as a credential, or grants a group or nested group with this Id. The join
        // happens inside the scope, so the role, group and credential data is read before the
        // scope is disposed.
        return user.Roles.Cast<IRole>().Where(r => r.Credentials.Select(c => c.Id).Contains(Id)
          || r.CredentialGroups.SelectManyRecursive(cg => cg.Children).SelectMany(cg => cg.Credentials).Select(c => c.Id).Contains(Id)
          || r.CredentialGroups.SelectManyRecursive(cg => cg.Children).Select(c => c.Id).Contains(Id)).Select(r=>r.Name).StringJoin(", ");  
      }
      
    }

    public VMUserList_UserPermissions_Permission()
    {
    }
  }
}
