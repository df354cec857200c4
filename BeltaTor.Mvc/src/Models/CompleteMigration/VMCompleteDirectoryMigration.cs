/*
 * Builds the view model used to finish moving a directory. FromModel copies the directory Id,
 * fills the read-only display fields, and pre-fills the unique-ID attribute from the schema's
 * field mappings, but only when that attribute is editable. The editable values are the unique-ID
 * field and the admin username and password.
 */
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.CompleteMigration
{
  public class VMCompleteDirectoryMigration
  {
    public Guid Id { get; set; }

    [ReadOnly(true)]
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Name")]
    public string Name { get; set; }
    
    [ReadOnly(true)]
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Alias")]
    public string Alias { get; set; }

    [ReadOnly(true)]
    public DirectoryAuthType AuthType { get; set; }

    [ReadOnly(true)]
    public bool CanUpdateUniqueIdentifierField { get; set; }

    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UniqueDirectoryIdAttribute")]
    public string UniqueDirectoryIdField { get; set; }
    
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryAdminUser")]
    public string Username { get; set; }
    
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
    [DataType(DataType.Password)]
    public string Password { get; set; }

    /// <summary>
    /// Call order matters: RefreshReadOnlyFields must run first, because it sets the
    /// CanUpdateUniqueIdentifierField flag that the next step reads.
    /// </summary>
    public static VMCompleteDirectoryMigration FromModel(IUserDirectory model, DirectorySchema schema)
    {
      VMCompleteDirectoryMigration retval = new VMCompleteDirectoryMigration()
      {
        Id = model.Id,
      };

      retval.RefreshReadOnlyFields(model, schema);

      if (retval.CanUpdateUniqueIdentifierField)
      {
        retval.UniqueDirectoryIdField = schema.FieldMappings.UniqueDirectoryId;
      }

      return retval;
    }

    /// <summary>
    /// This is public and never touches Id or the editable fields, so it can refill the display
    /// values on an instance whose read-only values were not posted back.
    /// </summary>
    public void RefreshReadOnlyFields(IUserDirectory model, DirectorySchema schema)
    {
      this.Name = model.Name;
      this.Alias = model.Alias;
      this.AuthType = model.AuthType;

      // The comparison is exact and case-sensitive. For example, "OpenLdap" enables editing, while
      // "openldap" or any other connection type leaves it false.
      this.CanUpdateUniqueIdentifierField = model.ConnectionType == "OpenLdap" || model.ConnectionType == "DefaultLdap";
    }
  }
}
