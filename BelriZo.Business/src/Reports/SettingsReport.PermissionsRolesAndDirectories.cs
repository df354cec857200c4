/*
 * Builds report-ready snapshots of permission sets and user directories, plus plain records for
 * roles, role rules and user rules. SettingsReportPermission copies each flag from an
 * IPermissionSet and also collects the flags that are on under readable labels in TruePermissions;
 * its Equals compares only those flags. SettingsReportUserDirectory copies a directory's
 * connection settings and then asks the connection factory for a schema serializer. Only when the
 * deserialized schema is LDAP-based does it fill in the base DN, user and group lookup settings,
 * readable filter lines and field mappings, using two static helpers. Both constructors
 * dereference their arguments, so callers must pass non-null values.
 */
using System;
using System.Collections.Generic;
using Pleasant;
using Pleasant.Security;
using BelriZo.Business.Data;
using BelriZo.Business.Security;
using MelveTec;
using BeltaTor.DirectoryServices;
using Pleasant.Net.Mail;
using Pleasant.Web;

namespace BelriZo.Business.Reports
{
    /// <summary>
    /// Report copy of one permission set: a flag for each action, a matching Grant flag for each,
    /// GrantPermissions, and a label dictionary of the flags that are on.
    /// </summary>
    public class SettingsReportPermission
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool AddEntries { get; set; }
        public bool AddFolders { get; set; }
        public bool DeleteEntries { get; set; }
        public bool DeleteFolders { get; set; }
        public bool ModifyEntries { get; set; }
        public bool ModifyProxySettings { get; set; }
        public bool ModifyNotificationSettings { get; set; }
        public bool ModifyCommentSettings { get; set; }
        public bool ModifyPasswordAutoChangeSettings { get; set; }
        public bool ModifyFolderNames { get; set; }
        public bool MoveEntries { get; set; }
        public bool MoveFolders { get; set; }
        public bool ViewEntryContents { get; set; }
        public bool ViewEntryPassword { get; set; }
        public bool ViewEntryNames { get; set; }
        public bool ViewFolders { get; set; }
        public bool ViewEntryHistory { get; set; }
        public bool UseViaProxy { get; set; }
        public bool ViewRecordedSessions { get; set; }
        public bool SetBlockInheritance { get; set; }

        public bool GrantAddEntries { get; set; }
        public bool GrantAddFolders { get; set; }
        public bool GrantDeleteEntries { get; set; }
        public bool GrantDeleteFolders { get; set; }
        public bool GrantModifyEntries { get; set; }
        public bool GrantModifyProxySettings { get; set; }
        public bool GrantModifyNotificationSettings { get; set; }
        public bool GrantModifyCommentSettings { get; set; }
        public bool GrantModifyPasswordAutoChangeSettings { get; set; }
        public bool GrantModifyFolderNames { get; set; }
        public bool GrantMoveEntries { get; set; }
        public bool GrantMoveFolders { get; set; }
        public bool GrantViewEntryContents { get; set; }
        public bool GrantViewEntryPassword { get; set; }
        public bool GrantViewEntryNames { get; set; }
        public bool GrantViewFolders { get; set; }
        public bool GrantViewEntryHistory { get; set; }
        public bool GrantUseViaProxy { get; set; }
        public bool GrantViewRecordedSessions { get; set; }
        public bool GrantSetBlockInheritance { get; set; }
        public bool GrantPermissions { get; set; }
		public bool ViewOffline { get; set; }
		public bool GrantViewOffline { get; set; }

        /// <summary>
        /// Keys are display labels and values are always true. A flag that is off has no entry
        /// rather than a false one, so a set with every flag off gives an empty dictionary.
        /// </summary>
        public Dictionary<string, bool> TruePermissions { get; set; }

        /// <summary>
        /// The dictionary is built from the same property reads as the flag copies below, so both
        /// agree at construction. The properties have public setters, though, and changing a flag
        /// later does not update TruePermissions.
        /// </summary>
        public SettingsReportPermission(IPermissionSet original)
		{
            TruePermissions = new Dictionary<string, bool>();
			// Labels do not always follow property names. AddFolders, DeleteFolders and
			// MoveFolders become "... Subfolders", and ModifyFolderNames becomes "Modify Subfolder
			// Names". For example, AddEntries plus AddFolders gives {"Add Entries": true, "Add
			// Subfolders": true}.
			if (original.AddEntries)
                TruePermissions.Add("Add Entries", true);
			if (original.AddFolders)
                TruePermissions.Add("Add Subfolders", true);
			if (original.DeleteEntries)
                TruePermissions.Add("Delete Entries", true);
			if (original.DeleteFolders)
                TruePermissions.Add("Delete Subfolders", true);
			if (original.ModifyEntries)
                TruePermissions.Add("Modify Entries", true);
			if (original.ModifyProxySettings)
                TruePermissions.Add("Modify Proxy Settings", true);
			if (original.ModifyNotificationSettings)
                TruePermissions.Add("Modify Notification Settings", true);
			if (original.ModifyCommentSettings)
                TruePermissions.Add("Modify Comment Settings", true);
			if (original.ModifyPasswordAutoChangeSettings)
                TruePermissions.Add("Modify Password Auto Change Settings", true);
			if (original.ModifyFolderNames)
                TruePermissions.Add("Modify Subfolder Names", true);
			if (original.MoveEntries)
                TruePermissions.Add("Move Entries", true);
			if (original.MoveFolders)
                TruePermissions.Add("Move Subfolders", true);
			if (original.ViewEntryContents)
                TruePermissions.Add("View Entry Contents", true);
			if (original.ViewEntryPassword)
                TruePermissions.Add("View Entry Password", true);
			if (original.ViewEntryNames)
                TruePermissions.Add("View Entry Names", true);
			if (original.ViewFolders)
                TruePermissions.Add("View Folders", true);
			if (original.ViewEntryHistory)
                TruePermissions.Add("View Entry History", true);
			// ViewOffline's label is added between "View Entry History" and "Use Via Proxy",
			// following the order of these checks rather than the order of the property
			// declarations.
			if (original.ViewOffline)
                TruePermissions.Add("View Offline", true);
			if (original.UseViaProxy)
                TruePermissions.Add("Use Via Proxy", true);
			if (original.ViewRecordedSessions)
                TruePermissions.Add("View Recorded Sessions", true);
			if (original.SetBlockInheritance)
                TruePermissions.Add("Set Block Inheritance", true);

			// The Grant labels use "Folders" for add, delete and move ("Grant Add Folders"), but
			// use "Subfolder Names" for folder renaming. Every label is distinct, so
			// Dictionary.Add never throws for a duplicate key; any new label must stay distinct
			// for the same reason.
			if (original.GrantAddEntries)
                TruePermissions.Add("Grant Add Entries", true);
			if (original.GrantAddFolders)
                TruePermissions.Add("Grant Add Folders", true);
			if (original.GrantDeleteEntries)
                TruePermissions.Add("Grant Delete Entries", true);
			if (original.GrantDeleteFolders)
                TruePermissions.Add("Grant Delete Folders", true);
			if (original.GrantModifyEntries)
                TruePermissions.Add("Grant Modify Entries", true);
			if (original.GrantModifyProxySettings)
                TruePermissions.Add("Grant Modify Proxy Settings", true);
			if (original.GrantModifyNotificationSettings)
                TruePermissions.Add("Grant Modify Notification Settings", true);
			if (original.GrantModifyCommentSettings)
                TruePermissions.Add("Grant Modify Comment Settings", true);
			if (original.GrantModifyPasswordAutoChangeSettings)
                TruePermissions.Add("Grant Modify Password Auto Change Settings", true);
			if (original.GrantModifyFolderNames)
                TruePermissions.Add("Grant Modify Subfolder Names", true);
			if (original.GrantMoveEntries)
                TruePermissions.Add("Grant Move Entries", true);
			if (original.GrantMoveFolders)
                TruePermissions.Add("Grant Move Folders", true);
			if (original.GrantViewEntryContents)
                TruePermissions.Add("Grant View Entry Contents", true);
			if (original.GrantViewEntryPassword)
                TruePermissions.Add("Grant View Entry Password", true);
			if (original.GrantViewEntryNames)
                TruePermissions.Add("Grant View Entry Names", true);
			if (original.GrantViewFolders)
                TruePermissions.Add("Grant View Folders", true);
			if (original.GrantViewEntryHistory)
                TruePermissions.Add("Grant View Entry History", true);
			if (original.GrantUseViaProxy)
                TruePermissions.Add("Grant Use Via Proxy", true);
			if (original.GrantViewRecordedSessions)
                TruePermissions.Add("Grant View Recorded Sessions", true);
			if (original.GrantSetBlockInheritance)
                TruePermissions.Add("Grant Set Block Inheritance", true);
			// GrantPermissions is listed as "Permit Granting" rather than under a "Grant ..."
			// label.
			if (original.GrantPermissions)
                TruePermissions.Add("Permit Granting", true);
			if (original.GrantViewOffline)
                TruePermissions.Add("Grant View Offline", true);

            // Id and Name are copied for display only. They appear neither in TruePermissions nor
            // in the Equals comparison.
            Id = original.Id;
            Name = original.Name;
			AddEntries = original.AddEntries;
			AddFolders = original.AddFolders;
            DeleteEntries = original.DeleteEntries;
            DeleteFolders = original.DeleteFolders;
            ModifyEntries = original.ModifyEntries;
            ModifyProxySettings = original.ModifyProxySettings;
            ModifyNotificationSettings = original.ModifyNotificationSettings;
            ModifyCommentSettings = original.ModifyCommentSettings;
            ModifyPasswordAutoChangeSettings = original.ModifyPasswordAutoChangeSettings;
            ModifyFolderNames = original.ModifyFolderNames;
            MoveEntries = original.MoveEntries;
            MoveFolders = original.MoveFolders;
            ViewEntryContents = original.ViewEntryContents;
            ViewEntryPassword = original.ViewEntryPassword;
            ViewEntryNames = original.ViewEntryNames;
            ViewFolders = original.ViewFolders;
            ViewEntryHistory = original.ViewEntryHistory;
		    ViewOffline = original.ViewOffline;
            UseViaProxy = original.UseViaProxy;
            ViewRecordedSessions = original.ViewRecordedSessions;
            SetBlockInheritance = original.SetBlockInheritance;

            GrantAddEntries = original.GrantAddEntries;
            GrantAddFolders = original.GrantAddFolders;
            GrantDeleteEntries = original.GrantDeleteEntries;
            GrantDeleteFolders = original.GrantDeleteFolders;
            GrantModifyEntries = original.GrantModifyEntries;
            GrantModifyProxySettings = original.GrantModifyProxySettings;
            GrantModifyNotificationSettings = original.GrantModifyNotificationSettings;
            GrantModifyCommentSettings = original.GrantModifyCommentSettings;
            GrantModifyPasswordAutoChangeSettings = original.GrantModifyPasswordAutoChangeSettings;
            GrantModifyFolderNames = original.GrantModifyFolderNames;
            GrantMoveEntries = original.GrantMoveEntries;
            GrantMoveFolders = original.GrantMoveFolders;
            GrantViewEntryContents = original.GrantViewEntryContents;
            GrantViewEntryPassword = original.GrantViewEntryPassword;
            GrantViewEntryNames = original.GrantViewEntryNames;
            GrantViewFolders = original.GrantViewFolders;
            GrantViewEntryHistory = original.GrantViewEntryHistory;
            GrantUseViaProxy = original.GrantUseViaProxy;
            GrantViewRecordedSessions = original.GrantViewRecordedSessions;
            GrantSetBlockInheritance = original.GrantSetBlockInheritance;
            GrantPermissions = original.GrantPermissions;
		    GrantViewOffline = original.GrantViewOffline;

        }
        /// <summary>
        /// Compares only the action and Grant flags. Two sets with different Id, Name or
        /// TruePermissions contents but identical flags are equal. ps must be non-null because it
        /// is dereferenced at once. This is an overload taking this type, so calls resolved to
        /// object.Equals do not reach it.
        /// </summary>
        public bool Equals(SettingsReportPermission ps)
        {
            return ps.AddEntries == AddEntries &&
				   ps.AddFolders == AddFolders &&
				   ps.DeleteEntries == DeleteEntries &&
				   ps.DeleteFolders == DeleteFolders &&
				   ps.ModifyEntries == ModifyEntries &&
				   ps.ModifyProxySettings == ModifyProxySettings &&
				   ps.ModifyNotificationSettings == ModifyNotificationSettings &&
				   ps.ModifyCommentSettings == ModifyCommentSettings &&
				   ps.ModifyPasswordAutoChangeSettings == ModifyPasswordAutoChangeSettings &&
				   ps.ModifyFolderNames == ModifyFolderNames &&
				   ps.MoveEntries == MoveEntries &&
				   ps.MoveFolders == MoveFolders &&
				   ps.ViewEntryContents == ViewEntryContents &&
				   ps.ViewEntryPassword == ViewEntryPassword &&
				   ps.ViewEntryNames == ViewEntryNames &&
				   ps.ViewFolders == ViewFolders &&
				   ps.ViewEntryHistory == ViewEntryHistory &&
				   ps.ViewOffline == ViewOffline &&
				   ps.UseViaProxy == UseViaProxy &&
				   ps.ViewRecordedSessions == ViewRecordedSessions &&
				   ps.SetBlockInheritance == SetBlockInheritance &&
				   ps.GrantAddEntries == GrantAddEntries &&
				   ps.GrantAddFolders == GrantAddFolders &&
				   ps.GrantDeleteEntries == GrantDeleteEntries &&
				   ps.GrantDeleteFolders == GrantDeleteFolders &&
				   ps.GrantModifyEntries == GrantModifyEntries &&
				   ps.GrantModifyProxySettings == GrantModifyProxySettings &&
				   ps.GrantModifyNotificationSettings == GrantModifyNotificationSettings &&
				   ps.GrantModifyCommentSettings == GrantModifyCommentSettings &&
				   ps.GrantModifyPasswordAutoChangeSettings == GrantModifyPasswordAutoChangeSettings &&
				   ps.GrantModifyFolderNames == GrantModifyFolderNames &&
				   ps.GrantMoveEntries == GrantMoveEntries &&
				   ps.GrantMoveFolders == GrantMoveFolders &&
				   ps.GrantViewEntryContents == GrantViewEntryContents &&
				   ps.GrantViewEntryPassword == GrantViewEntryPassword &&
				   ps.GrantViewEntryNames == GrantViewEntryNames &&
				   ps.GrantViewFolders == GrantViewFolders &&
				   ps.GrantViewEntryHistory == GrantViewEntryHistory &&
				   ps.GrantUseViaProxy == GrantUseViaProxy &&
				   ps.GrantViewRecordedSessions == GrantViewRecordedSessions &&
				   ps.GrantSetBlockInheritance == GrantSetBlockInheritance &&
				   ps.GrantPermissions == GrantPermissions &&
				   ps.GrantViewOffline == GrantViewOffline;
        }

	}

    /// <summary>
    /// Report record for a role: its name plus sub-role and permission names as strings, all set by
    /// the caller.
    /// </summary>
    public class SettingsReportRole
    {
        public string Name { get; set; }
        public IList<string> SubRoles { get; set; }
        public IList<string> Permissions { get; set; }
    }

    /// <summary>
    /// Report record linking a role name to a configuration file. SortOrder is nullable, so "no
    /// order given" stays distinct from an order of zero.
    /// </summary>
    public class SettingsReportRoleRule
    {
        public string RoleName { get; set; }
        public int? SortOrder { get; set; }
        public string ConfigurationFile { get; set; }
    }

    /// <summary>
    /// Report copy of a user directory: connection and credential settings, plus LDAP lookup and
    /// mapping settings turned into readable strings.
    /// </summary>
    public class SettingsReportUserDirectory
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public bool UseSsl { get; set; }

		public DirectoryAuthType AuthType { get; set; }
        public bool AutoImportEnabled { get; set; }
        public string AdminUserName { get; set; }
		public bool AllowDefaultCredentials { get; set; }
		public bool AllowPasswordChanges { get; set; }

        /// <summary>
        /// This field and the LDAP fields below stay null unless the schema is LdapSchemaBase. In
        /// that case PasswordSendFormat also stays at its enum default.
        /// </summary>
        public string BaseDN { get; set; }
        public string UserRDN { get; set; }
        public string UserObjectClass { get; set; }
        public IList<string> UserFilters { get; set; }

        public string GroupRDN { get; set; }
        public string GroupObjectClass { get; set; }
        public IList<string> GroupFilters { get; set; }

        public IDictionary<string, string> FieldMappings { get; set; }
        public string PasswordField { get; set; }
        public DirectoryPasswordFormat PasswordSendFormat { get; set; }

        /// <summary>
        /// Several properties are renamed on copy: UseSSL becomes UseSsl, AutoImport becomes
        /// AutoImportEnabled, and Username becomes AdminUserName. The schema is read through dcf,
        /// so dcf must be non-null, as must original.
        /// </summary>
        public SettingsReportUserDirectory(IUserDirectory original, IDirectoryConnectionFactory dcf)
        {
            Name = original.Name;
            Alias = original.Alias;
            Port = original.Port;
            UseSsl = original.UseSSL;
            Host = original.Host;
            AutoImportEnabled = original.AutoImport;

            AdminUserName = original.Username;
			AllowDefaultCredentials = original.AllowDefaultCredentials;
			AllowPasswordChanges = original.AllowPasswordChanges;

            AuthType = original.AuthType;

            // The factory picks a serializer for this directory, and that serializer reads the
            // stored schema back out of the same directory object.
            var serializer = dcf.GetSchemaSerializer(original);
            var schema = serializer.DeserializeFrom(original);

            // The as cast yields null both for a non-LDAP schema and for a null schema. Either way
            // the block is skipped and the LDAP-specific properties keep their defaults.
            var ldapSchema = schema as BeltaTor.DirectoryServices.Ldap.LdapSchemaBase;

            if (ldapSchema != null)
            {
                BaseDN = ldapSchema.BaseDN;

                UserRDN = ldapSchema.UserRDN;
                UserObjectClass = ldapSchema.UserObjectClass;
                // User and group filters are stored as key/value pairs and become one readable
                // line per pair.
                UserFilters = CreateFilterList(ldapSchema.UserFilter);

                GroupRDN = ldapSchema.GroupRDN;
                GroupObjectClass = ldapSchema.GroupObjectClass;
                GroupFilters = CreateFilterList(ldapSchema.GroupFilter);

                // Only the five named mappings are carried over, under fixed keys.
                FieldMappings = CreateMappingsDict(ldapSchema.FieldMappings);
                PasswordField = ldapSchema.PasswordField;
                PasswordSendFormat = ldapSchema.PasswordSendFormat;
            }
        }

        /// <summary>
        /// Turns each filter pair into an English line, keeping the input's enumeration order. Both
        /// filterDict and every key must be non-null, since both are dereferenced.
        /// </summary>
        private static IList<string> CreateFilterList(IEnumerable<KeyValuePair<string, string>> filterDict)
        {
            var filterList = new List<string>();
            foreach (var k in filterDict)
            {
                // A leading "!" marks a negated filter. The "!" is stripped, so ("!objectClass",
                // "computer") becomes "objectClass is not computer", while ("objectClass", "user")
                // becomes "objectClass is user".
                if (k.Key.StartsWith("!"))
                {
                    filterList.Add(k.Key.Substring(1) + " is not " + k.Value);
                }
                else
                {
                    filterList.Add(k.Key + " is " + k.Value);
                }
            }

            return filterList;
        }

        /// <summary>
        /// Builds a dictionary with five fixed keys whose values come straight from dfm, so a value
        /// may be null when a mapping is unset. dfm itself must be non-null.
        /// </summary>
        private static IDictionary<string, string> CreateMappingsDict(DirectoryFieldMappings dfm)
        {
            return new Dictionary<string, string>
            {
                { "UserName", dfm.UserName },
                { "DisplayName", dfm.DisplayName },
                { "Email", dfm.Email },
                { "Phone", dfm.Phone },
                { "GroupName", dfm.GroupName },
            };
        }

    }

    /// <summary>
    /// Report record linking a user name to a configuration file.
    /// </summary>
    public class SettingsReportUserRule
    {
        public string Username { get; set; }
        public string ConfigurationFile { get; set; }
    }
}
