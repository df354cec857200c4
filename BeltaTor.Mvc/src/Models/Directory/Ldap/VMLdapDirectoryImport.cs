using System.ComponentModel.DataAnnotations;
using System.Linq;
using BeltaTor.DirectoryServices.Ldap;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc;
using BeltaTor.DirectoryServices;

namespace BeltaTor.Mvc.Models.Directory.Ldap
{
  /// <summary>
  /// View model for the import parameters for directories that use LDAP.
  /// </summary>
  public class VMLdapDirectoryImport : VMDirectory_Import<LdapSchemaBase>
  {
    /// <summary>
    /// Gets a distinguished name string that will be appended
    /// to the base query string to limit searches to a particular
    /// location in the directory.
    /// </summary>
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name="BaseDistinguishedName")]
    public string BaseDN { get; protected set; }

    /// <summary>
    /// Gets or sets the relative distinguished name of the object
    /// to search.
    /// </summary>
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RelativeSearchDN")]
    public string RDN { get; set; }

    /// <summary>
    /// Gets or sets the object class of the directory object
    /// to search.
    /// </summary>
    [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ObjectClass")]
    public string ObjectClass { get; set; }
    
    /// <summary>
    /// Groups and users share one base DN; only the relative DN, object class and filters differ
    /// between the two queries.
    /// </summary>
    protected override void ApplyGroupsQueryFromSchema(LdapSchemaBase schema)
    {
      this.BaseDN = schema.BaseDN;
      this.RDN = schema.GroupRDN;
      this.ObjectClass = schema.GroupObjectClass;
      this.SetFilters(schema.GroupFilter.Select(d => new VMDirectory_Filter(d.Key, d.Value)));
    }

    /// <summary>
    /// Mirrors the groups overload so switching the import target replaces every query field,
    /// including any filters set before.
    /// </summary>
    protected override void ApplyUsersQueryFromSchema(LdapSchemaBase schema)
    {
      this.BaseDN = schema.BaseDN;
      this.RDN = schema.UserRDN;
      this.ObjectClass = schema.UserObjectClass;
      this.SetFilters(
        schema.UserFilter.Select(d => new VMDirectory_Filter(d.Key, d.Value)));
    }

    /// <summary>
    /// The RDN is applied as a relative base, so the query searches beneath the directory's own
    /// base DN rather than from the root; the base class then adds the filters.
    /// </summary>
    public override void ApplyToQuery(DirectoryQuery query)
    {
      query.AbsoluteBase = false;
      query.Base = this.RDN;
      base.ApplyToQuery(query);
    }
  }
}
