/*
 * Defines the persisted record for one set of permission flags: two flags per action, a plain one
 * (for example AddEntries) and a matching "Grant" one (GrantAddEntries), plus GrantPermissions, a
 * Name and audit accessors. Castle ActiveRecord maps each flag to a non-null boolean column and
 * reads and writes the private backing field directly. Code that sets a property goes through a
 * setter that stores the value only when it changes and then calls NotifyPropertyChanged with that
 * property's name constant. Or combines two permission sets into a new CredObjAction by OR-ing
 * every boolean flag, leaving Name unset. Equality and the == and != operators both go through
 * EntityHelper.EntityReferenceEquals, so all three give the same answer for the same pair.
 */
using System;
using Castle.ActiveRecord;
using SelviTia.Support;
using BelriZo.Business.Data;
using System.ComponentModel;
using System.Linq.Expressions;
using Pleasant.Watchers;
using BeltaTor.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Base class for CredObjAction
    /// </summary>
    public abstract class CredObjActionBase : ModellerRecordBase, ICredObjAction , IModellerRecordBase , BeltaTor.Model.IModellerRecordBase , Pleasant.Processing.IModellerRecordBase , Pleasant.Templating.IModellerRecordBase , Pleasant.VirtualFileSystem.IModellerRecordBase , MelveTec.IModellerRecordBase , INotifyPropertyChanged , IAuditNamed
    {
        /// <summary>
        /// Parameterless constructor, which ActiveRecord needs in order to create instances when it
        /// loads rows; the flags start at false, the CLR default for bool fields, unless the
        /// initializer call changes them.
        /// </summary>
        public CredObjActionBase()
        {
            // The type argument is fixed to CredObjActionBase, not the runtime type, so a subclass
            // instance is passed to the same initializer as a direct instance of this base; keep
            // this call in the constructor so it runs before any caller reads a flag.
            PartialClassInitializer<CredObjActionBase>.Initialize(this);
        }
        /// <summary>
        /// Backing field that the mapping reads and writes directly; its name must match the
        /// underscore-prefixed camel-case form of AddEntries, or the FieldCamelcaseUnderscore
        /// access below cannot find it.
        /// </summary>
        private bool _addEntries ;
        /// <summary>
        /// The value must equal the property's name exactly, because this string is what
        /// NotifyPropertyChanged receives; renaming the property without this constant sends
        /// listeners a name that matches no property.
        /// </summary>
        public const string AddEntriesProperty = "AddEntries";

        /// <summary>
        /// NotNull makes the column reject nulls, and the FieldCamelcaseUnderscore access means
        /// loading from the database writes _addEntries directly, so a load never passes through
        /// the setter and raises no change notification.
        /// </summary>
        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool AddEntries 
        {
            get { return _addEntries; }
            set
            {
                // The guard keeps an unchanged value from raising a notification: setting
                // AddEntries to true twice notifies only on the first call.
                if (_addEntries != value)
                {
                    _addEntries = value;
                    // The notification is raised after the field is stored, so a listener that
                    // reads AddEntries in its handler already sees the new value.
                    NotifyPropertyChanged(AddEntriesProperty);
                }
            }
        }
        /// <summary>
        /// Same pattern as AddEntries: a private field named to fit the mapping's field access, a
        /// public name constant, and a virtual property with a compare-then-notify setter.
        /// </summary>
        private bool _addFolders ;
        public const string AddFoldersProperty = "AddFolders";

        /// <summary>
        /// Because the property is virtual and mapped through its field, a subclass override of the
        /// getter changes what callers and Or see but not what is written to the column.
        /// </summary>
        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool AddFolders 
        {
            get { return _addFolders; }
            set
            {
                // Assigning the current value is a no-op; only a true-to-false or false-to-true
                // change reaches the assignment and the notification below.
                if (_addFolders != value)
                {
                    _addFolders = value;
                    NotifyPropertyChanged(AddFoldersProperty);
                }
            }
        }
        private bool _deleteEntries ;
        public const string DeleteEntriesProperty = "DeleteEntries";

        /// <summary>
        /// Mapped like the other flags: a non-null Boolean column filled through the field, so a
        /// null in the column cannot be stored in this non-nullable bool.
        /// </summary>
        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool DeleteEntries 
        {
            get { return _deleteEntries; }
            set
            {
                if (_deleteEntries != value)
                {
                    _deleteEntries = value;
                    NotifyPropertyChanged(DeleteEntriesProperty);
                }
            }
        }
        private bool _deleteFolders ;
        public const string DeleteFoldersProperty = "DeleteFolders";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool DeleteFolders 
        {
            get { return _deleteFolders; }
            set
            {
                if (_deleteFolders != value)
                {
                    _deleteFolders = value;
                    NotifyPropertyChanged(DeleteFoldersProperty);
                }
            }
        }
        /// <summary>
        /// Grant flags are stored independently of their plain counterparts; nothing here links
        /// GrantAddEntries to AddEntries, so either can be true while the other is false.
        /// </summary>
        private bool _grantAddEntries ;
        public const string GrantAddEntriesProperty = "GrantAddEntries";

        /// <summary>
        /// Or combines this flag on its own, separately from AddEntries, so merging sets never
        /// copies a plain flag into a grant flag or the reverse.
        /// </summary>
        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantAddEntries 
        {
            get { return _grantAddEntries; }
            set
            {
                if (_grantAddEntries != value)
                {
                    _grantAddEntries = value;
                    NotifyPropertyChanged(GrantAddEntriesProperty);
                }
            }
        }
        private bool _grantAddFolders ;
        public const string GrantAddFoldersProperty = "GrantAddFolders";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantAddFolders 
        {
            get { return _grantAddFolders; }
            set
            {
                if (_grantAddFolders != value)
                {
                    _grantAddFolders = value;
                    NotifyPropertyChanged(GrantAddFoldersProperty);
                }
            }
        }
        private bool _grantDeleteEntries ;
        public const string GrantDeleteEntriesProperty = "GrantDeleteEntries";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantDeleteEntries 
        {
            get { return _grantDeleteEntries; }
            set
            {
                if (_grantDeleteEntries != value)
                {
                    _grantDeleteEntries = value;
                    NotifyPropertyChanged(GrantDeleteEntriesProperty);
                }
            }
        }
        private bool _grantDeleteFolders ;
        public const string GrantDeleteFoldersProperty = "GrantDeleteFolders";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantDeleteFolders 
        {
            get { return _grantDeleteFolders; }
            set
            {
                if (_grantDeleteFolders != value)
                {
                    _grantDeleteFolders = value;
                    NotifyPropertyChanged(GrantDeleteFoldersProperty);
                }
            }
        }
        /// <summary>
        /// One of the flags whose mapping also carries Default="false", so schema generation gives
        /// its column a false default; the in-memory default is false either way.
        /// </summary>
        private bool _grantModifyCommentSettings ;
        public const string GrantModifyCommentSettingsProperty = "GrantModifyCommentSettings";

        /// <summary>
        /// Default affects only the column definition ActiveRecord generates; saving an instance
        /// still writes the field's current value.
        /// </summary>
        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool GrantModifyCommentSettings 
        {
            get { return _grantModifyCommentSettings; }
            set
            {
                // Same compare-then-store guard; with the field false on a new instance, setting
                // false raises nothing and setting true raises one notification.
                if (_grantModifyCommentSettings != value)
                {
                    _grantModifyCommentSettings = value;
                    NotifyPropertyChanged(GrantModifyCommentSettingsProperty);
                }
            }
        }
        /// <summary>
        /// Plain mapping with no Default, unlike GrantModifyCommentSettings just above, so any
        /// column default comes only from the database definition, not from this attribute.
        /// </summary>
        private bool _grantModifyEntries ;
        public const string GrantModifyEntriesProperty = "GrantModifyEntries";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantModifyEntries 
        {
            get { return _grantModifyEntries; }
            set
            {
                if (_grantModifyEntries != value)
                {
                    _grantModifyEntries = value;
                    NotifyPropertyChanged(GrantModifyEntriesProperty);
                }
            }
        }
        private bool _grantModifyFolderNames ;
        public const string GrantModifyFolderNamesProperty = "GrantModifyFolderNames";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantModifyFolderNames 
        {
            get { return _grantModifyFolderNames; }
            set
            {
                if (_grantModifyFolderNames != value)
                {
                    _grantModifyFolderNames = value;
                    NotifyPropertyChanged(GrantModifyFolderNamesProperty);
                }
            }
        }
        /// <summary>
        /// Carries Default="false" like the other comment, notification and password auto-change
        /// flags, in both the plain and the grant form.
        /// </summary>
        private bool _grantModifyNotificationSettings ;
        public const string GrantModifyNotificationSettingsProperty = "GrantModifyNotificationSettings";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool GrantModifyNotificationSettings 
        {
            get { return _grantModifyNotificationSettings; }
            set
            {
                if (_grantModifyNotificationSettings != value)
                {
                    _grantModifyNotificationSettings = value;
                    NotifyPropertyChanged(GrantModifyNotificationSettingsProperty);
                }
            }
        }
        /// <summary>
        /// The constant's text equals the property name, so a caller can pass
        /// GrantModifyPasswordAutoChangeSettingsProperty wherever it needs this name as a string
        /// and the value stays in step with the property.
        /// </summary>
        private bool _grantModifyPasswordAutoChangeSettings ;
        public const string GrantModifyPasswordAutoChangeSettingsProperty = "GrantModifyPasswordAutoChangeSettings";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool GrantModifyPasswordAutoChangeSettings 
        {
            get { return _grantModifyPasswordAutoChangeSettings; }
            set
            {
                if (_grantModifyPasswordAutoChangeSettings != value)
                {
                    _grantModifyPasswordAutoChangeSettings = value;
                    NotifyPropertyChanged(GrantModifyPasswordAutoChangeSettingsProperty);
                }
            }
        }
        private bool _grantModifyProxySettings ;
        public const string GrantModifyProxySettingsProperty = "GrantModifyProxySettings";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantModifyProxySettings 
        {
            get { return _grantModifyProxySettings; }
            set
            {
                if (_grantModifyProxySettings != value)
                {
                    _grantModifyProxySettings = value;
                    NotifyPropertyChanged(GrantModifyProxySettingsProperty);
                }
            }
        }
        private bool _grantMoveEntries ;
        public const string GrantMoveEntriesProperty = "GrantMoveEntries";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantMoveEntries 
        {
            get { return _grantMoveEntries; }
            set
            {
                if (_grantMoveEntries != value)
                {
                    _grantMoveEntries = value;
                    NotifyPropertyChanged(GrantMoveEntriesProperty);
                }
            }
        }
        private bool _grantMoveFolders ;
        public const string GrantMoveFoldersProperty = "GrantMoveFolders";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantMoveFolders 
        {
            get { return _grantMoveFolders; }
            set
            {
                if (_grantMoveFolders != value)
                {
                    _grantMoveFolders = value;
                    NotifyPropertyChanged(GrantMoveFoldersProperty);
                }
            }
        }
        /// <summary>
        /// GrantPermissions has no plain counterpart among these flags; Or still merges it like the
        /// rest.
        /// </summary>
        private bool _grantPermissions ;
        public const string GrantPermissionsProperty = "GrantPermissions";

        /// <summary>
        /// Mapped like the other flags, so a change goes through the setter while an ActiveRecord
        /// load writes the field directly.
        /// </summary>
        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantPermissions 
        {
            get { return _grantPermissions; }
            set
            {
                if (_grantPermissions != value)
                {
                    _grantPermissions = value;
                    NotifyPropertyChanged(GrantPermissionsProperty);
                }
            }
        }
        /// <summary>
        /// The grant form of SetBlockInheritance; the two are stored and merged separately.
        /// </summary>
        private bool _grantSetBlockInheritance ;
        public const string GrantSetBlockInheritanceProperty = "GrantSetBlockInheritance";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantSetBlockInheritance 
        {
            get { return _grantSetBlockInheritance; }
            set
            {
                if (_grantSetBlockInheritance != value)
                {
                    _grantSetBlockInheritance = value;
                    NotifyPropertyChanged(GrantSetBlockInheritanceProperty);
                }
            }
        }
        /// <summary>
        /// Grant form of UseViaProxy, mapped and merged on its own like every other grant flag.
        /// </summary>
        private bool _grantUseViaProxy ;
        public const string GrantUseViaProxyProperty = "GrantUseViaProxy";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantUseViaProxy 
        {
            get { return _grantUseViaProxy; }
            set
            {
                if (_grantUseViaProxy != value)
                {
                    _grantUseViaProxy = value;
                    NotifyPropertyChanged(GrantUseViaProxyProperty);
                }
            }
        }
        /// <summary>
        /// The view flags for entries come in four kinds (contents, history, names, password), each
        /// with its own plain and grant property and column.
        /// </summary>
        private bool _grantViewEntryContents ;
        public const string GrantViewEntryContentsProperty = "GrantViewEntryContents";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantViewEntryContents 
        {
            get { return _grantViewEntryContents; }
            set
            {
                if (_grantViewEntryContents != value)
                {
                    _grantViewEntryContents = value;
                    NotifyPropertyChanged(GrantViewEntryContentsProperty);
                }
            }
        }
        /// <summary>
        /// No Default is given here, although the plain ViewEntryHistory flag has Default="false";
        /// the two columns can therefore have different generated definitions.
        /// </summary>
        private bool _grantViewEntryHistory ;
        public const string GrantViewEntryHistoryProperty = "GrantViewEntryHistory";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantViewEntryHistory 
        {
            get { return _grantViewEntryHistory; }
            set
            {
                if (_grantViewEntryHistory != value)
                {
                    _grantViewEntryHistory = value;
                    NotifyPropertyChanged(GrantViewEntryHistoryProperty);
                }
            }
        }
        private bool _grantViewEntryNames ;
        public const string GrantViewEntryNamesProperty = "GrantViewEntryNames";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantViewEntryNames 
        {
            get { return _grantViewEntryNames; }
            set
            {
                if (_grantViewEntryNames != value)
                {
                    _grantViewEntryNames = value;
                    NotifyPropertyChanged(GrantViewEntryNamesProperty);
                }
            }
        }
        /// <summary>
        /// Grant form of ViewEntryPassword; Or sets it in the result when either operand has it
        /// set.
        /// </summary>
        private bool _grantViewEntryPassword ;
        public const string GrantViewEntryPasswordProperty = "GrantViewEntryPassword";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantViewEntryPassword 
        {
            get { return _grantViewEntryPassword; }
            set
            {
                if (_grantViewEntryPassword != value)
                {
                    _grantViewEntryPassword = value;
                    NotifyPropertyChanged(GrantViewEntryPasswordProperty);
                }
            }
        }
        private bool _grantViewFolders ;
        public const string GrantViewFoldersProperty = "GrantViewFolders";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantViewFolders 
        {
            get { return _grantViewFolders; }
            set
            {
                if (_grantViewFolders != value)
                {
                    _grantViewFolders = value;
                    NotifyPropertyChanged(GrantViewFoldersProperty);
                }
            }
        }
        /// <summary>
        /// ViewOffline and GrantViewOffline are stored like the other flags and Or merges them
        /// both.
        /// </summary>
        private bool _grantViewOffline ;
        public const string GrantViewOfflineProperty = "GrantViewOffline";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool GrantViewOffline 
        {
            get { return _grantViewOffline; }
            set
            {
                if (_grantViewOffline != value)
                {
                    _grantViewOffline = value;
                    NotifyPropertyChanged(GrantViewOfflineProperty);
                }
            }
        }
        /// <summary>
        /// Default="false" flag; like ViewRecordedSessions, its value in a merged set comes only
        /// from the two operands of Or.
        /// </summary>
        private bool _grantViewRecordedSessions ;
        public const string GrantViewRecordedSessionsProperty = "GrantViewRecordedSessions";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool GrantViewRecordedSessions 
        {
            get { return _grantViewRecordedSessions; }
            set
            {
                if (_grantViewRecordedSessions != value)
                {
                    _grantViewRecordedSessions = value;
                    NotifyPropertyChanged(GrantViewRecordedSessionsProperty);
                }
            }
        }
        /// <summary>
        /// Last of the grant flags; Default="false", the same as the plain ViewSecurity column.
        /// </summary>
        private bool _grantViewSecurity ;
        public const string GrantViewSecurityProperty = "GrantViewSecurity";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool GrantViewSecurity 
        {
            get { return _grantViewSecurity; }
            set
            {
                if (_grantViewSecurity != value)
                {
                    _grantViewSecurity = value;
                    NotifyPropertyChanged(GrantViewSecurityProperty);
                }
            }
        }
        /// <summary>
        /// Plain flag with Default="false", mapped to its own column apart from
        /// GrantModifyCommentSettings.
        /// </summary>
        private bool _modifyCommentSettings ;
        public const string ModifyCommentSettingsProperty = "ModifyCommentSettings";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool ModifyCommentSettings 
        {
            get { return _modifyCommentSettings; }
            set
            {
                if (_modifyCommentSettings != value)
                {
                    _modifyCommentSettings = value;
                    NotifyPropertyChanged(ModifyCommentSettingsProperty);
                }
            }
        }
        /// <summary>
        /// Plain flag; Or sets ModifyEntries in the result when either operand has it, independent
        /// of GrantModifyEntries.
        /// </summary>
        private bool _modifyEntries ;
        public const string ModifyEntriesProperty = "ModifyEntries";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ModifyEntries 
        {
            get { return _modifyEntries; }
            set
            {
                if (_modifyEntries != value)
                {
                    _modifyEntries = value;
                    NotifyPropertyChanged(ModifyEntriesProperty);
                }
            }
        }
        private bool _modifyFolderNames ;
        public const string ModifyFolderNamesProperty = "ModifyFolderNames";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ModifyFolderNames 
        {
            get { return _modifyFolderNames; }
            set
            {
                if (_modifyFolderNames != value)
                {
                    _modifyFolderNames = value;
                    NotifyPropertyChanged(ModifyFolderNamesProperty);
                }
            }
        }
        /// <summary>
        /// Default="false" plain flag; the setter keeps the same store-then-notify order as the
        /// rest.
        /// </summary>
        private bool _modifyNotificationSettings ;
        public const string ModifyNotificationSettingsProperty = "ModifyNotificationSettings";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool ModifyNotificationSettings 
        {
            get { return _modifyNotificationSettings; }
            set
            {
                if (_modifyNotificationSettings != value)
                {
                    _modifyNotificationSettings = value;
                    NotifyPropertyChanged(ModifyNotificationSettingsProperty);
                }
            }
        }
        private bool _modifyPasswordAutoChangeSettings ;
        public const string ModifyPasswordAutoChangeSettingsProperty = "ModifyPasswordAutoChangeSettings";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool ModifyPasswordAutoChangeSettings 
        {
            get { return _modifyPasswordAutoChangeSettings; }
            set
            {
                if (_modifyPasswordAutoChangeSettings != value)
                {
                    _modifyPasswordAutoChangeSettings = value;
                    NotifyPropertyChanged(ModifyPasswordAutoChangeSettingsProperty);
                }
            }
        }
        /// <summary>
        /// ModifyProxySettings is mapped without a Default, unlike the comment, notification and
        /// password auto-change settings flags.
        /// </summary>
        private bool _modifyProxySettings ;
        public const string ModifyProxySettingsProperty = "ModifyProxySettings";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ModifyProxySettings 
        {
            get { return _modifyProxySettings; }
            set
            {
                if (_modifyProxySettings != value)
                {
                    _modifyProxySettings = value;
                    NotifyPropertyChanged(ModifyProxySettingsProperty);
                }
            }
        }
        /// <summary>
        /// Plain move flags for entries and folders; each is merged on its own in Or.
        /// </summary>
        private bool _moveEntries ;
        public const string MoveEntriesProperty = "MoveEntries";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool MoveEntries 
        {
            get { return _moveEntries; }
            set
            {
                if (_moveEntries != value)
                {
                    _moveEntries = value;
                    NotifyPropertyChanged(MoveEntriesProperty);
                }
            }
        }
        private bool _moveFolders ;
        public const string MoveFoldersProperty = "MoveFolders";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool MoveFolders 
        {
            get { return _moveFolders; }
            set
            {
                if (_moveFolders != value)
                {
                    _moveFolders = value;
                    NotifyPropertyChanged(MoveFoldersProperty);
                }
            }
        }
        /// <summary>
        /// The only non-boolean value in this set; it feeds AuditName and is never set by Or.
        /// </summary>
        private string _name ;
        public const string NameProperty = "Name";

        /// <summary>
        /// Unlike the flags, the String column has no NotNull, so Name may be null both in memory
        /// and in the database, and AuditName then returns null.
        /// </summary>
        [Property(ColumnType="String", Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual string Name 
        {
            get { return _name; }
            set
            {
                // String != compares by value, so assigning an equal string from another source
                // does not raise a notification, while changing null to an empty string or the
                // reverse does.
                if (_name != value)
                {
                    _name = value;
                    NotifyPropertyChanged(NameProperty);
                }
            }
        }
        /// <summary>
        /// Plain form of the block-inheritance flag; GrantSetBlockInheritance is its separate grant
        /// counterpart.
        /// </summary>
        private bool _setBlockInheritance ;
        public const string SetBlockInheritanceProperty = "SetBlockInheritance";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool SetBlockInheritance 
        {
            get { return _setBlockInheritance; }
            set
            {
                if (_setBlockInheritance != value)
                {
                    _setBlockInheritance = value;
                    NotifyPropertyChanged(SetBlockInheritanceProperty);
                }
            }
        }
        /// <summary>
        /// Plain flag; Or merges it like every other boolean flag.
        /// </summary>
        private bool _useViaProxy ;
        public const string UseViaProxyProperty = "UseViaProxy";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool UseViaProxy 
        {
            get { return _useViaProxy; }
            set
            {
                if (_useViaProxy != value)
                {
                    _useViaProxy = value;
                    NotifyPropertyChanged(UseViaProxyProperty);
                }
            }
        }
        /// <summary>
        /// First of the plain view-entry flags; each has its own name constant, column and setter.
        /// </summary>
        private bool _viewEntryContents ;
        public const string ViewEntryContentsProperty = "ViewEntryContents";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ViewEntryContents 
        {
            get { return _viewEntryContents; }
            set
            {
                if (_viewEntryContents != value)
                {
                    _viewEntryContents = value;
                    NotifyPropertyChanged(ViewEntryContentsProperty);
                }
            }
        }
        private bool _viewEntryHistory ;
        public const string ViewEntryHistoryProperty = "ViewEntryHistory";

        /// <summary>
        /// The plain history flag carries Default="false" while GrantViewEntryHistory does not, so
        /// their generated column definitions can differ even though both start false in memory.
        /// </summary>
        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool ViewEntryHistory 
        {
            get { return _viewEntryHistory; }
            set
            {
                if (_viewEntryHistory != value)
                {
                    _viewEntryHistory = value;
                    NotifyPropertyChanged(ViewEntryHistoryProperty);
                }
            }
        }
        private bool _viewEntryNames ;
        public const string ViewEntryNamesProperty = "ViewEntryNames";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ViewEntryNames 
        {
            get { return _viewEntryNames; }
            set
            {
                if (_viewEntryNames != value)
                {
                    _viewEntryNames = value;
                    NotifyPropertyChanged(ViewEntryNamesProperty);
                }
            }
        }
        /// <summary>
        /// Plain password view flag; Or sets it in a merged set whenever either source allows it.
        /// </summary>
        private bool _viewEntryPassword ;
        public const string ViewEntryPasswordProperty = "ViewEntryPassword";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ViewEntryPassword 
        {
            get { return _viewEntryPassword; }
            set
            {
                if (_viewEntryPassword != value)
                {
                    _viewEntryPassword = value;
                    NotifyPropertyChanged(ViewEntryPasswordProperty);
                }
            }
        }
        private bool _viewFolders ;
        public const string ViewFoldersProperty = "ViewFolders";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ViewFolders 
        {
            get { return _viewFolders; }
            set
            {
                if (_viewFolders != value)
                {
                    _viewFolders = value;
                    NotifyPropertyChanged(ViewFoldersProperty);
                }
            }
        }
        /// <summary>
        /// ViewOffline and the recorded-session and security flags at the end of the list are
        /// merged in Or alongside the rest.
        /// </summary>
        private bool _viewOffline ;
        public const string ViewOfflineProperty = "ViewOffline";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore)]
        public virtual bool ViewOffline 
        {
            get { return _viewOffline; }
            set
            {
                if (_viewOffline != value)
                {
                    _viewOffline = value;
                    NotifyPropertyChanged(ViewOfflineProperty);
                }
            }
        }
        /// <summary>
        /// Default="false" plain flag, stored in its own non-null column.
        /// </summary>
        private bool _viewRecordedSessions ;
        public const string ViewRecordedSessionsProperty = "ViewRecordedSessions";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool ViewRecordedSessions 
        {
            get { return _viewRecordedSessions; }
            set
            {
                if (_viewRecordedSessions != value)
                {
                    _viewRecordedSessions = value;
                    NotifyPropertyChanged(ViewRecordedSessionsProperty);
                }
            }
        }
        /// <summary>
        /// Last mapped flag; Default="false" like its grant counterpart GrantViewSecurity.
        /// </summary>
        private bool _viewSecurity ;
        public const string ViewSecurityProperty = "ViewSecurity";

        [Property(ColumnType="Boolean", NotNull=true, Access=PropertyAccess.FieldCamelcaseUnderscore, Default="false")]
        public virtual bool ViewSecurity 
        {
            get { return _viewSecurity; }
            set
            {
                if (_viewSecurity != value)
                {
                    _viewSecurity = value;
                    NotifyPropertyChanged(ViewSecurityProperty);
                }
            }
        }
        /// <summary>
        /// Equality is decided by EntityHelper.EntityReferenceEquals, not by comparing the flags,
        /// so two records with identical permissions are not equal on that basis alone.
        /// </summary>
        public override bool Equals(object obj)
        {
            // The same helper backs operator == below, so Equals and == give the same answer for
            // the same pair of arguments.
            return EntityHelper.EntityReferenceEquals(this, obj);
        }

        /// <summary>
        /// Hash codes come from the base class rather than from the flags or Name, so setting flags
        /// does not change the value returned here.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// The operator takes static types, so it runs only when both operands are typed as
        /// CredObjActionBase or a subclass; comparing through an interface variable uses reference
        /// equality instead.
        /// </summary>
        public static bool operator ==(CredObjActionBase a, CredObjActionBase b)
        {
            // With the same helper as Equals, a == b and a.Equals(b) agree whenever a is not null.
            return EntityHelper.EntityReferenceEquals(a, b);
        }
        public static bool operator !=(CredObjActionBase a, CredObjActionBase b)
        {
            // Defined as the negation of ==, so the two operators can never both be true for the
            // same pair.
            return !(a == b);
        }

        #region IAuditNamed Members

        /// <summary>
        /// For auditing, the record's identity is its Id, passed through unchanged.
        /// </summary>
        public virtual Guid AuditId
        {
            get
            {
                // Id comes from the base record, so the audit identity is that value as it is when
                // read.
                return Id;
            }
        }

        /// <summary>
        /// The audit label is the current Name; changing Name changes the label of any later audit
        /// entry.
        /// </summary>
        public virtual string AuditName
        {
            get
            {
                // Returns null when Name has not been set, because the Name column allows nulls.
                return Name;
            }
        }

        #endregion

        #region ICredObjAction Members

        /// <summary>
        /// Stelt alle geneste rechten samen met een logische OF.
        /// </summary>
        public virtual ICredObjAction Or(ICredObjAction rhs)
        {
            // Builds a new object rather than changing either operand, so this and rhs keep their
            // flags. Each flag in the result is true when the flag is true in this or in rhs: with
            // this.ViewEntryPassword true and rhs.ViewEntryPassword false the result has true, and
            // with both false the result has false. Every boolean flag of the class appears here
            // once, plain and grant forms each on their own; Name is not copied. rhs is read only
            // through ICredObjAction getters and must not be null, or the first member access
            // throws NullReferenceException.
            var result = new CredObjAction()
            {
                AddEntries = this.AddEntries || rhs.AddEntries,
                AddFolders = this.AddFolders || rhs.AddFolders,
                DeleteEntries = this.DeleteEntries || rhs.DeleteEntries,
                DeleteFolders = this.DeleteFolders || rhs.DeleteFolders,
                ModifyEntries = this.ModifyEntries || rhs.ModifyEntries,
                ModifyProxySettings = this.ModifyProxySettings || rhs.ModifyProxySettings,
                ModifyFolderNames = this.ModifyFolderNames || rhs.ModifyFolderNames,
                ModifyCommentSettings = this.ModifyCommentSettings || rhs.ModifyCommentSettings,
                ModifyNotificationSettings = this.ModifyNotificationSettings || rhs.ModifyNotificationSettings,
                ModifyPasswordAutoChangeSettings = this.ModifyPasswordAutoChangeSettings || rhs.ModifyPasswordAutoChangeSettings,
                MoveEntries = this.MoveEntries || rhs.MoveEntries,
                MoveFolders = this.MoveFolders || rhs.MoveFolders,
                ViewEntryContents = this.ViewEntryContents || rhs.ViewEntryContents,
                ViewEntryPassword = this.ViewEntryPassword || rhs.ViewEntryPassword,
                ViewEntryNames = this.ViewEntryNames || rhs.ViewEntryNames,
                ViewFolders = this.ViewFolders || rhs.ViewFolders,
                ViewEntryHistory = this.ViewEntryHistory || rhs.ViewEntryHistory,
                UseViaProxy = this.UseViaProxy || rhs.UseViaProxy,
                SetBlockInheritance = this.SetBlockInheritance || rhs.SetBlockInheritance,
                GrantAddEntries = this.GrantAddEntries || rhs.GrantAddEntries,
                GrantAddFolders = this.GrantAddFolders || rhs.GrantAddFolders,
                GrantDeleteEntries = this.GrantDeleteEntries || rhs.GrantDeleteEntries,
                GrantDeleteFolders = this.GrantDeleteFolders || rhs.GrantDeleteFolders,
                GrantModifyEntries = this.GrantModifyEntries || rhs.GrantModifyEntries,
                GrantModifyProxySettings = this.GrantModifyProxySettings || rhs.GrantModifyProxySettings,
                GrantModifyFolderNames = this.GrantModifyFolderNames || rhs.GrantModifyFolderNames,
                GrantModifyCommentSettings = this.GrantModifyCommentSettings || rhs.GrantModifyCommentSettings,
                GrantModifyNotificationSettings = this.GrantModifyNotificationSettings || rhs.GrantModifyNotificationSettings,
                GrantModifyPasswordAutoChangeSettings = this.GrantModifyPasswordAutoChangeSettings || rhs.GrantModifyPasswordAutoChangeSettings,
                GrantMoveEntries = this.GrantMoveEntries || rhs.GrantMoveEntries,
                GrantMoveFolders = this.GrantMoveFolders || rhs.GrantMoveFolders,
                GrantViewEntryContents = this.GrantViewEntryContents || rhs.GrantViewEntryContents,
                GrantViewEntryPassword = this.GrantViewEntryPassword || rhs.GrantViewEntryPassword,
                GrantViewEntryNames = this.GrantViewEntryNames || rhs.GrantViewEntryNames,
                GrantViewFolders = this.GrantViewFolders || rhs.GrantViewFolders,
                GrantViewEntryHistory = this.GrantViewEntryHistory || rhs.GrantViewEntryHistory,
                GrantUseViaProxy = this.GrantUseViaProxy || rhs.GrantUseViaProxy,
                GrantSetBlockInheritance = this.GrantSetBlockInheritance || rhs.GrantSetBlockInheritance,
                GrantPermissions = this.GrantPermissions || rhs.GrantPermissions,
                ViewOffline = this.ViewOffline || rhs.ViewOffline,
                GrantViewOffline = this.GrantViewOffline || rhs.GrantViewOffline,
                ViewRecordedSessions = this.ViewRecordedSessions || rhs.ViewRecordedSessions,
                GrantViewRecordedSessions = this.GrantViewRecordedSessions || rhs.GrantViewRecordedSessions,
                ViewSecurity = this.ViewSecurity || rhs.ViewSecurity,
                GrantViewSecurity = this.GrantViewSecurity || rhs.GrantViewSecurity,
            };
            // The result is a fresh object that is not saved here; OR-ing a set with itself gives
            // a new object with the same flags, and a.Or(b) and b.Or(a) give the same flags.
            return result;
        }

        #endregion
    }
}
