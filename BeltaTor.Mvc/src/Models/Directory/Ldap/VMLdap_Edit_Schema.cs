/*
 * Edit view model for LDAP-style directory schemas. FromModel copies a schema onto form fields and
 * turns its filter key/value pairs into padded row lists. SaveToModel writes the fields back,
 * rejects duplicate filter attributes and then replaces the stored filters with the valid rows.
 * Object classes, password field and format, and advanced field mappings are written only when
 * SaveAdvancedFields is set. Each concrete subclass fixes that flag and the default-credentials
 * flag in its constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pleasant.Extensions;
using BeltaTor.DirectoryServices;
using BeltaTor.DirectoryServices.ActiveDirectory;
using BeltaTor.DirectoryServices.Ldap;
using BeltaTor.DirectoryServices.OpenLdap;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Directory.Ldap {
    public abstract class VMLdap_Edit_Schema<TSchema> : VMDirectory_Edit_Schema<TSchema>, ILdapSchemaViewModel where TSchema : LdapSchemaBase {
        /// <summary>
        /// saveAdvancedFields decides which fields SaveToModel writes back;
        /// canAllowDefaultCredentials is passed straight to the base class.
        /// </summary>
        protected VMLdap_Edit_Schema(bool saveAdvancedFields, bool canAllowDefaultCredentials) : base(canAllowDefaultCredentials) {
            SaveAdvancedFields = saveAdvancedFields;
        }

        [System.ComponentModel.ReadOnly(true)]
        public bool SaveAdvancedFields { get; private set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "BaseDistinguishedName")]
        public string BaseDN { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UserRelativeDN")]
        public string UserRDN { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "UserObjectClass")]
        public string UserObjectClass { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AdditionalUserFilters")]
        public IList<VMDirectory_Filter> UserFilter { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "GroupRelativeDN")]
        public string GroupRDN { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "GroupObjectClass")]
        public string GroupObjectClass { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AdditionalGroupFilters")]
        public IList<VMDirectory_Filter> GroupFilter { get; set; }

        [Display(ResourceType = typeof (BeltaTor_Mvc_Resources), Name = "PasswordField")]
        public string PasswordField { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PasswordFormat")]
        public DirectoryPasswordFormat PasswordSendFormat { get; set; }

        public VMDirectory_Edit_FieldMappings FieldMappings { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "GetNestedGroups")]
        public bool GetNestedGroups { get; set; }

        public bool ShowAdvanced { get; set; }

        [System.ComponentModel.ReadOnly(true)]
        public int NumFilters { get { return 4; } }

        public override void FromModel(TSchema schema) {
            BaseDN = schema.BaseDN;
            UserRDN = schema.UserRDN;
            UserObjectClass = schema.UserObjectClass;
            GroupRDN = schema.GroupRDN;
            GroupObjectClass = schema.GroupObjectClass;
            // Each key/value pair of the stored filter becomes one row holding that key and value.
            UserFilter = schema.UserFilter.Select(d => new VMDirectory_Filter(d.Key, d.Value))
                .ToList();
            GroupFilter = schema.GroupFilter.Select(d => new VMDirectory_Filter(d.Key, d.Value))
                .ToList();
            PasswordField = schema.PasswordField;
            PasswordSendFormat = schema.PasswordSendFormat;
            GetNestedGroups = schema.GetNestedGroups;
            FieldMappings = new VMDirectory_Edit_FieldMappings(schema.FieldMappings);
            // Pads the list to NumFilters blank rows so the form always shows at least four rows. Three
            // stored filters give one blank row; four or more get no blank rows.
            UserFilter.AddRange(Enumerable.Repeat(new VMDirectory_Filter(), Math.Max(0, NumFilters - UserFilter.Count())));
            GroupFilter.AddRange(Enumerable.Repeat(new VMDirectory_Filter(), Math.Max(0, NumFilters - GroupFilter.Count())));
        }        

        public override void SaveToModel(TSchema schema) {
            // Base DN, relative DNs and nested-group lookup are always written; these writes
            // already happen before any duplicate-filter exception below.
            schema.BaseDN = BaseDN;
            schema.UserRDN = UserRDN;
            schema.GroupRDN = GroupRDN;
            schema.GetNestedGroups = GetNestedGroups;
            if (SaveAdvancedFields) {
                schema.UserObjectClass = UserObjectClass;
                schema.GroupObjectClass = GroupObjectClass;
                schema.PasswordField = PasswordField;
                schema.PasswordSendFormat = PasswordSendFormat;
            }
            // Both lists are validated before any stored filter is cleared, so a rejected save
            // leaves the schema's filters as they were.
            var duplicateKeyViolations = ValidateFilters(UserFilter, "UserFilter")
                .Concat(ValidateFilters(GroupFilter, "GroupFilter"));

            if (duplicateKeyViolations.Any()) {
                throw new IdentityValidationException(duplicateKeyViolations);
            }

            schema.UserFilter.Clear();
            // Rows that fail IsValidFilter are dropped here, so they never reach the stored
            // filter.
            schema.UserFilter.AddRange(UserFilter.Where(f => f.IsValidFilter()).Select(f => f.ToModel()));
            schema.GroupFilter.Clear();
            schema.GroupFilter.AddRange(GroupFilter.Where(f => f.IsValidFilter()).Select(f => f.ToModel()));
            // The flag also decides which field mappings are written.
            FieldMappings.SaveToModel(schema.FieldMappings, SaveAdvancedFields);
        }

        /// <summary>
        /// Flags each valid row whose key matches at least one other row's key, ignoring case. Keys
        /// from invalid rows still count toward a match. For example, keys cn, CN and empty give
        /// messages at Schema.UserFilter[0].Attribute and Schema.UserFilter[1].Attribute. The index
        /// is the row's position in the posted list, so each message attaches to that row's field.
        /// </summary>
        protected static IEnumerable<IdentityValidationMessage> ValidateFilters(IEnumerable<VMDirectory_Filter> filters,
            string propertyName) {
            var validationMessages = new List<IdentityValidationMessage>();
            var realFilters = filters.ToList();
            var keys = realFilters.Select(f => f.ToModel().Key).ToList();
            for (var i = 0; i < realFilters.Count; i++) {
                var filter = realFilters[i];
                if (filter.IsValidFilter() && keys.Count(k => string.Equals(k, keys[i], StringComparison.InvariantCultureIgnoreCase)) > 1) {
                    validationMessages.Add(new IdentityValidationMessage(
                        $"Schema.{propertyName}[{i}].Attribute",
                            BeltaTor_Mvc_Resources.DuplicateAttributeInFilter));
                }
            }
            return validationMessages;
        }
    }

    /// <summary>
    /// Active Directory: advanced fields are not saved, and default credentials may be allowed.
    /// </summary>
    public class VMActiveDirectoryEditSchema : VMLdap_Edit_Schema<ActiveDirectorySchema> {
        public VMActiveDirectoryEditSchema() : base(false, true) {
        }
    }

    public class VMOpenLdapEditSchema : VMLdap_Edit_Schema<OpenLdapSchema> {
        /// <summary>
        /// OpenLDAP: advanced fields are saved, and default credentials are not allowed.
        /// </summary>
        public VMOpenLdapEditSchema() : base(true, false) {
        }
    }

    public class VMGenericLdapEditSchema : VMLdap_Edit_Schema<LdapSchema> {
        /// <summary>
        /// Generic LDAP: the same flags as OpenLDAP.
        /// </summary>
        public VMGenericLdapEditSchema() : base(true, false) {
        }
    }
}
