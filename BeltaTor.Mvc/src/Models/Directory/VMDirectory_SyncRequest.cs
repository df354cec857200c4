using BeltaTor.Mvc.Localization;
using System;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.Directory
{
  /// <summary>
  /// An object containing parameters for a directory sync.
  /// </summary>
  public class VMDirectory_SyncRequest
  {
    /// <summary>
    /// Both sync options start on, so a form that leaves them untouched still updates fields and
    /// role memberships.
    /// </summary>
    public VMDirectory_SyncRequest()
      : base()
    {
      this.SyncFields = true;
      this.SyncGroups = true;
    }

    /// <summary>
    /// The unique ID of the directory to sync.
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// <see langword="true"/> if user fields should be synced,
    /// otherwise <see langword="false"/>.
    /// </summary>
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UpdateFieldsQuestion")]
    public bool SyncFields { get; set; }

    /// <summary>
    /// <see langword="true"/> if group (role) memberships should be created
    /// for existing roles matching user group membership information
    /// when users are created, otherwise <see langword="false"/>.
    /// </summary>
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UpdateRolesQuestion")]
    public bool SyncGroups { get; set; }

    /// <summary>
    /// These credentials are only for this sync run and are not part of the directory settings
    /// shown here.
    /// </summary>
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryAdminUser")]
    public string UserName { get; set; }

    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
    [DataType(DataType.Password)]
    public string Password { get; set; }
  }
}
