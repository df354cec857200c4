using BeltaTor.DirectoryServices;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.Directory.Ldap
{
    /// <summary>
    /// Represents the configuration for an LDAP schema. A customized display of an actively configured <see cref="Identity.DirectoryServices.LdapV3SchemaConfiguration"/>.
    /// </summary>
    public interface ILdapSchemaViewModel
    {
        /// <summary>
        /// Whether the fields in this model should be visible to this user. Most of them just have default 
        /// values programmed into BeltaTor.
        /// </summary>
        bool ShowAdvanced { get; set; }

        /// <summary>
        /// Whether form submissions indicate an attempt to save values for the advanced editing section. If false, the advanced
        /// section was hidden and these values should actually be ignored.
        /// </summary>
        [ReadOnly(true)]
        bool SaveAdvancedFields { get; }

        /// <summary>
        /// A value containing the type of schema. This is static and is for internal records. One of the values in
        /// <see cref="DirectoryConfigurationLdapv3Simple.SchemaTypes"/>.
        /// </summary>
        string SchemaType { get; set; }

        /// <summary>
        /// The base distinguished name (dn) that this configured schema should perform all actions beneath. All users
        /// or groups that are read should appear beneath this dn. May be null or empty for an effectively disabled
        /// schema.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.BaseDistinguishedName))]
        string BaseDN { get; set; }

        /// <summary>
        /// The relative distinguished name (rdn) that is appended to the <see cref="BaseDN"/> exactly once in order to arrive at the
        /// userbase dn. Users are enumerated in the userbase dn by default, and all added users appear beneath this dn.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.UserRelativeDN))]
        string UserRDN { get; set; }

        /// <summary>
        /// The object class to filter against when enumerating users. One will be automatically added if left
        /// blank or null.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.UserObjectClass))]
        string UserObjectClass { get; set; }

        /// <summary>
        /// Additional filters beyond the object class to apply to user enumeration.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.AdditionalUserFilters))]
        IList<VMDirectory_Filter> UserFilter { get; set; }

        /// <summary>
        /// The relative distinguished name (rdn) that is appended to the <see cref="BaseDN"/> exactly once in order to arrive at the
        /// groupbase dn. Groups are enumerated in the groupbase dn by default, and all added groups appear beneath this dn. 
        /// May be null to disable groups, in which case group-related actions or service requests are undefined.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.GroupRelativeDN))]
        string GroupRDN { get; set; }

        /// <summary>
        /// The object class to filter against when enumerating groups, if enabled. One will be automatically added if left
        /// blank or null.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.GroupObjectClass))]
        string GroupObjectClass { get; set; }

        /// <summary>
        /// Additional filters beyond the object class to apply to group enumeration.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.AdditionalGroupFilters))]
        IList<VMDirectory_Filter> GroupFilter { get; set; }

        /// <summary>
        /// The internal value of the password field. One of the values in <see cref="DirectoryConfigurationLdapv3Simple.PasswordFields"/> 
        /// or a custom field. May be null to disable any functionality that 
        /// depends on password information.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.PasswordField))]
        string PasswordField { get; set; }

        /// <summary>
        /// The format that a user's password should be sent in.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.PasswordFormat))]
        DirectoryPasswordFormat PasswordSendFormat { get; set; }

        /// <summary>
        /// This property has no Display attribute, so it has no localized label, unlike the other
        /// editable schema fields. It groups the directory attribute mappings into one view model
        /// instead of exposing them as separate properties on this interface.
        /// </summary>
        VMDirectory_Edit_FieldMappings FieldMappings { get; set; }

        /// <summary>
        /// Should child groups of child groups always be retrieved?
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.GetNestedGroups))]
        bool GetNestedGroups { get; set; }

        /// <summary>
        /// This property has only a getter and is marked ReadOnly, so its value comes from the
        /// implementation and is not taken from posted form values.
        /// </summary>
        [ReadOnly(true)]
        int NumFilters { get; }
    }
}
