/*
 * Concrete permission set, loaded lazily and mapped under the "PermissionSet" discriminator. It
 * adds one text constant for each of the 45 permission flags, paired by name: 22 ordinary flags
 * and 23 flags whose names start with Grant. It also adds a single shared instance with every flag
 * set. All flag logic, such as merging and comparing sets, lives in the base class, and that logic
 * creates its merged results as instances of this type.
 */
using System;
using Castle.ActiveRecord;
using BelriZo.Business.Data;
using Pleasant;

namespace BelriZo.Business.Data
{
    [ActiveRecord(DiscriminatorValue = "PermissionSet", Lazy = true)]
    public class PermissionSet : PermissionSetBase
    {
        /// <summary>
        /// In the ordinary texts, a flag named for Folders reads "Subfolders", so AddFolders pairs
        /// with "Add Subfolders" and MoveFolders with "Move Subfolders".
        /// </summary>
        public const string AddEntriesString = "Add Entries";
        public const string AddFoldersString = "Add Subfolders";
        public const string DeleteEntriesString = "Delete Entries";
        public const string DeleteFoldersString = "Delete Subfolders";
        public const string ModifyEntriesString = "Modify Entries";
        public const string ModifyProxySettingsString = "Modify Proxy Settings";
        public const string ModifyFolderNamesString = "Modify Subfolder Names";
        public const string ModifyNotificationSettingsString = "Modify Notification Settings";
        public const string ModifyCommentSettingsString = "Modify Comment Settings";
        public const string ModifyPasswordAutoChangeSettingsString = "Modify Password Auto Change Settings";
        public const string MoveEntriesString = "Move Entries";
        public const string MoveFoldersString = "Move Subfolders";
        /// <summary>
        /// Entry contents, entry password and entry names are three separate flags with separate
        /// texts, and every base-class operation treats them independently.
        /// </summary>
        public const string ViewEntryContentsString = "View Entry Contents";
        public const string ViewEntryPasswordString = "View Entry Password";
        public const string ViewEntryNamesString = "View Entry Names";
        public const string ViewFoldersString = "View Folders";
        public const string ViewEntryHistoryString = "View Entry History";
        /// <summary>
        /// ViewSecurity's text is "View User Access", not a spaced-out form of the flag name, so a
        /// search by text will not find the flag.
        /// </summary>
        public const string ViewSecurityString = "View User Access";
        public const string ViewOfflineString = "View Offline";
        /// <summary>
        /// UseViaProxy and ModifyProxySettings are distinct flags; holding one never implies the
        /// other in Or, EquivalentTo or HasAnyPermission.
        /// </summary>
        public const string UseViaProxyString = "Use Via Proxy";
        public const string ViewRecordedSessionsString = "View Recorded Sessions";
        public const string SetBlockInheritanceString = "Set Block Inheritance";
        /// <summary>
        /// Grant texts begin with "Grant" and, unlike the ordinary texts, keep "Folders":
        /// GrantAddFolders reads "Grant Add Folders" while AddFolders reads "Add Subfolders".
        /// </summary>
        public const string GrantAddEntriesString = "Grant Add Entries";
        public const string GrantAddFoldersString = "Grant Add Folders";
        public const string GrantDeleteEntriesString = "Grant Delete Entries";
        public const string GrantDeleteFoldersString = "Grant Delete Folders";
        public const string GrantModifyEntriesString = "Grant Modify Entries";
        public const string GrantModifyProxySettingsString = "Grant Modify Proxy Settings";
        /// <summary>
        /// This grant text keeps "Subfolder Names", the same wording as ModifyFolderNamesString,
        /// and so departs from the "Folders" wording of the other grant folder texts.
        /// </summary>
        public const string GrantModifyFolderNamesString = "Grant Modify Subfolder Names";
        public const string GrantModifyNotificationSettingsString = "Grant Modify Notification Settings";
        public const string GrantModifyCommentSettingsString = "Grant Modify Comment Settings";
        public const string GrantModifyPasswordAutoChangeSettingsString = "Grant Modify Password Auto Change Settings";
        public const string GrantMoveEntriesString = "Grant Move Entries";
        public const string GrantMoveFoldersString = "Grant Move Folders";
        public const string GrantViewEntryContentsString = "Grant View Entry Contents";
        public const string GrantViewEntryPasswordString = "Grant View Entry Password";
        public const string GrantViewEntryNamesString = "Grant View Entry Names";
        public const string GrantViewFoldersString = "Grant View Folders";
        public const string GrantViewEntryHistoryString = "Grant View Entry History";
        /// <summary>
        /// Follows ViewSecurity's wording, so it reads "Grant View User Access" rather than using
        /// the flag name.
        /// </summary>
        public const string GrantViewSecurityString = "Grant View User Access";
        public const string GrantViewOfflineString = "Grant View Offline";
        public const string GrantUseViaProxyString = "Grant Use Via Proxy";
        public const string GrantViewRecordedSessionsString = "Grant View Recorded Sessions";
        public const string GrantSetBlockInheritanceString = "Grant Set Block Inheritance";
        /// <summary>
        /// GrantPermissions is the one Grant-prefixed flag with no ordinary counterpart, and its
        /// text "Permit Granting" does not begin with "Grant".
        /// </summary>
        public const string GrantPermissionsString = "Permit Granting";

        /// <summary>
        /// Used by the object initializers in TruePermissionSet and in the base class's Or. All
        /// collection setup and partial-class initialization runs in PermissionSetBase's
        /// constructor before any initializer assignments.
        /// </summary>
        public PermissionSet()
        {
        }


        /// <summary>
        /// A shared set with all 45 flags true. HasAnyPermission and HasAnyGrantPermission both
        /// return true for it, and Or with any set yields another all-true set. EquivalentTo
        /// against it holds only for a set with every flag true. The field is readonly, but the
        /// object it points to is not, so assigning a flag on it changes it for every caller. It is
        /// built with new PermissionSet(), so it carries its own empty AccessRows collection.
        /// </summary>
        public static readonly IPermissionSet TruePermissionSet = new PermissionSet()
                                                    {
                                                        AddEntries = true,
                                                        AddFolders = true,
                                                        DeleteEntries = true,
                                                        DeleteFolders = true,
                                                        ModifyEntries = true,
                                                        ModifyProxySettings = true,
                                                        ModifyFolderNames = true,
                                                        ModifyNotificationSettings = true,
                                                        ModifyCommentSettings = true,
                                                        ModifyPasswordAutoChangeSettings = true,
                                                        MoveEntries = true,
                                                        MoveFolders = true,
                                                        ViewEntryContents = true,
                                                        ViewEntryPassword = true,
                                                        ViewEntryNames = true,
                                                        ViewFolders = true,
                                                        ViewEntryHistory = true,
                                                        ViewSecurity = true,
                                                        ViewOffline = true,
                                                        SetBlockInheritance = true,
                                                        ViewRecordedSessions = true,
                                                        UseViaProxy = true,
                                                        GrantAddEntries = true,
                                                        GrantAddFolders = true,
                                                        GrantDeleteEntries = true,
                                                        GrantDeleteFolders = true,
                                                        GrantModifyEntries = true,
                                                        GrantModifyProxySettings = true,
                                                        GrantModifyFolderNames = true,
                                                        GrantModifyNotificationSettings = true,
                                                        GrantModifyCommentSettings = true,
                                                        GrantModifyPasswordAutoChangeSettings = true,
                                                        GrantMoveEntries = true,
                                                        GrantMoveFolders = true,
                                                        GrantViewEntryContents = true,
                                                        GrantViewEntryPassword = true,
                                                        GrantViewEntryNames = true,
                                                        GrantViewFolders = true,
                                                        GrantViewEntryHistory = true,
                                                        GrantViewSecurity = true,
                                                        GrantViewOffline = true,
                                                        GrantUseViaProxy = true,
                                                        GrantViewRecordedSessions = true,
                                                        GrantSetBlockInheritance = true,
                                                        GrantPermissions = true
                                                    };
    }
}
