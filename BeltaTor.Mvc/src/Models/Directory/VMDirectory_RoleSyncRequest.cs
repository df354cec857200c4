using BeltaTor.Mvc.Localization;
using System;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.Directory
{
  /// <summary>
  /// Credentials are optional here; a blank user name leaves the directory's stored or default
  /// credentials to apply.
  /// </summary>
  public class VMDirectory_RoleSyncRequest
  {
    /// <summary>
    /// The unique ID of the directory to run an operation on.
    /// </summary>
    public Guid Id { get; set; }

    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryAdminUser")]
    public string UserName { get; set; }

    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
    [DataType(DataType.Password)]
    public string Password { get; set; }
  }
}
