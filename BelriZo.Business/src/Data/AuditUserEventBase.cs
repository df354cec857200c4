/*
 * Models an audit event whose target is a user, and catalogs the audit event types that such
 * events can carry. The Target reference is mapped to the TargetId column through the _target
 * field and raises a change notification only when the reference actually changes. Each event type
 * has a fixed Guid and is built afresh by its static getter. A type combines a display name, a
 * description, an item type, the "User Events" category, a formatter lambda that turns (item,
 * data, status) into a log sentence, and help text listing the data fields. AvailableEventTypes
 * and ImmutableEventTypes build their arrays from those getters once and then reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using Pleasant.DependencyInjection;
using Pleasant.VirtualFileSystem;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Inherits the common event behaviour from AuditEvent and implements IAuditUserEvent,
    /// supplying its typed Target and the untyped SetTarget(object) override at the end.
    /// </summary>
    public abstract class AuditUserEventBase : AuditEvent, IAuditUserEvent
    {
        #region Constructor

        public AuditUserEventBase()
        {
            // The generic argument is the base type, not the runtime class, so an AuditUserEvent
            // instance is initialised as an AuditUserEventBase.
            PartialClassInitializer<AuditUserEventBase>.Initialize (this);
        }

        #endregion

        #region Target

        /// <summary>
        /// The property is typed as the IUser interface, so Type = typeof(User) names the concrete
        /// class to map. Insert and Update are false, so saving an event never writes TargetId
        /// through this association. The field access strategy makes the mapping read and write
        /// _target directly, bypassing the setter and its notification.
        /// </summary>
        [BelongsTo("TargetId", Type = typeof (User), Insert = false, Update = false, Access = PropertyAccess.FieldLowercaseUnderscore)]
        public virtual IUser Target
        {
            get { return _target; }
            set
            {
                // Assigning the instance already held, or null over null, does nothing, so
                // listeners see no duplicate PropertyChanged events.
                if (!ReferenceEquals (_target, value))
                {
                    _target = value;

                    // Raised with the TargetProperty constant, so the name listeners receive is
                    // always "Target".
                    NotifyPropertyChanged (TargetProperty);
                }
            }
        }

        /// <summary>
        /// Assigns and notifies under the same reference-change rule as the Target setter. The
        /// untyped SetTarget override at the bottom calls this method with SetOptions.OneSide.
        /// </summary>
        public virtual void SetTarget (IUser value, SetOptions options)
        {
            if (!ReferenceEquals (_target, value))
            {
                _target = value;

                NotifyPropertyChanged (TargetProperty);
            }
        }
        /// <summary>
        /// Must stay equal to the property's name, because this is the name passed to
        /// NotifyPropertyChanged.
        /// </summary>
        public const string TargetProperty = "Target";

        /// <summary>
        /// The name has to follow the lowercase-underscore convention, because the BelongsTo
        /// mapping locates the field by it; renaming it breaks the mapping.
        /// </summary>
        private IUser _target;
        #endregion

        #region Event Types

        /// <summary>
        /// Every event type in this class, including the settings ones, is filed under this
        /// category as a one-element array.
        /// </summary>
        public const string ParentCategory = "User Events";

        /// <summary>
        /// Item type given to the user-targeted event types; the settings types pass
        /// AssignedAuditEventType or Setting instead.
        /// </summary>
        public static readonly Type ItemType = typeof (User);

        /// <summary>
        /// Holds twelve types: the five active user types followed by the seven in the Not Used
        /// group. The settings types are not included.
        /// </summary>
        public static IEnumerable<IAuditEventType> AvailableEventTypes
        {
            get
            {
                // On the first read the cache is null, so the array is built and stored; later
                // reads return that same array. The individual getters create a new object on
                // every call, so the cached elements are different instances from those returned
                // by later direct reads.
                return _eventTypes ??
                       (_eventTypes = new IAuditEventType[]
                                      {
                                          UserCreated,
                                          UserDeleted,
                                          UserUpdated,
                                          UserAddRole,
                                          UserRemoveRole,
                                          UserNameChanged,
                                          UserEmailChanged,
                                          UserPasswordChanged,
                                          UserChangeEnabled,
                                          UserForcePasswordChange,
                                          UserLockedOutChange,
                                          UserCopied
                                      });
            }
        }

        /// <summary>
        /// Cached in the same way as AvailableEventTypes, but holds the four settings-change types,
        /// none of which appears in that list.
        /// </summary>
        public static IEnumerable<IAuditEventType> ImmutableEventTypes
        {
            get
            {
                return _immutableEventTypes ??
                       (_immutableEventTypes = new IAuditEventType[]
                                      {
                                          LoggingSettingsChanged,
                                          GlobalSettingsChanged,
                                          SysLogSettingsChanged,
                                          SysLogEnabled,
                                      });
            }
        }

        /// <summary>
        /// Both caches stay null until their property is first read.
        /// </summary>
        private static IEnumerable<IAuditEventType> _eventTypes;
        private static IEnumerable<IAuditEventType> _immutableEventTypes;
        #endregion

        #region User Created

        /// <summary>
        /// The Guid is the fixed key of this event type; the getter around it only wraps that key
        /// with display data.
        /// </summary>
        public static readonly Guid UserCreatedIdentifier = new Guid ("B580F9D1-0AC6-476D-9BC7-F78322989348");

        public static IAuditEventType UserCreated
        {
            get
            {
                // The formatter uses the item and the "fullName" data entry. For example, an item
                // that renders as u1 with fullName "Test User" gives "created user <u1> for <Test
                // User>".
                return new SimpleAuditEventType<IAuditUserEvent> (UserCreatedIdentifier,
                    "User Created",
                    "When a user is created",
                    ItemType,
                    new[] { ParentCategory },
                    (item, data, status) => 
                        string.Format ("created user <{0}> for <{1}>", item, data.Get ("fullName")),
                    "User: the username of the user\nAuto Import: (boolean) whether or not the user was auto-imported\nFull Name: the full name of the user");
            }
        }
        #endregion

        #region User Deleted

        public static readonly Guid UserDeletedIdentifier = new Guid ("368977C5-FCF0-47F8-8E50-865195E9399E");

        public static IAuditEventType UserDeleted
        {
            get
            {
                // This is the only user type chained through SetDbTarget(false). Its formatter
                // needs only the item: u1 gives "deleted user <u1>".
                return new SimpleAuditEventType<IAuditUserEvent> (UserDeletedIdentifier,
                    "User Deleted",
                    "When a user is deleted",
                    ItemType,
                    new[] { ParentCategory },
                    (item, data, status) => 
                        string.Format ("deleted user <{0}>", item),
                    "User: the username of the user").SetDbTarget(false);
            }
        }

        #endregion

        #region User Updated

        public static readonly Guid UserUpdatedIdentifier = new Guid ("AFD63A0A-DFCE-4262-A158-1FF7D4463741");

        public static IAuditEventType UserUpdated
        {
            get
            {
                // GetUserUpdates() is appended right after the closing bracket with no separator,
                // so its result must supply its own leading spacing. If it returns an empty
                // string, the message is just "updated user <u1>".
                return new SimpleAuditEventType<IAuditUserEvent> (UserUpdatedIdentifier,
                    "User Updated",
                    "When a user's fields are updated",
                    ItemType,
                    new[] { ParentCategory },
                    (item, data, status) => 
                        string.Format ("updated user <{0}>{1}", item, data.GetUserUpdates()),
                    "User: the username of the user\nOld Full Name: the old full name of the user\nOld Email: the old email of the user\nNew Full Name: the new full name of the user\nNew Email: the new email of the user\nNew Password: whether the password was changed [default: false]\nNew Enabled: (boolean) the new enabled status of the user\nNew Lockout Enabled: (boolean) the new locked-out status of the user\nNew Force Change Enabled: (boolean) the new force-password-change status of the user");
            }
        }
        #endregion

        #region User Add Role

        public static readonly Guid UserAddRoleIdentifier = new Guid ("88778FCA-6E1E-444E-AB89-18F6480CA34A");

        public static IAuditEventType UserAddRole
        {
            get
            {
                // The role comes from the "role" data entry and the user item is placed second.
                // Role Admin and item u1 give "added role <Admin> to user <u1>".
                return new SimpleAuditEventType<IAuditUserEvent> (UserAddRoleIdentifier,
                    "User Gained Role",
                    "When a role is added to a user",
                    ItemType,
                    new[] { ParentCategory },
                    (item, data, status) => 
                        string.Format ("added role <{0}> to user <{1}>", data.Get ("role"), item),
                    "User: the username of the user\nRole: the name of the role added to the user");
            }
        }
        #endregion

        #region User Remove Role

        public static readonly Guid UserRemoveRoleIdentifier = new Guid ("A1B6850D-5519-492F-9178-4D70C3E8ECD2");

        public static IAuditEventType UserRemoveRole
        {
            get
            {
                // Mirrors UserAddRole with the wording reversed: role Admin and item u1 give
                // "removed role <Admin> from user <u1>".
                return new SimpleAuditEventType<IAuditUserEvent> (UserRemoveRoleIdentifier,
                    "User Lost Role",
                    "When a role is removed from a user",
                    ItemType,
                    new[] { ParentCategory },
                    (item, data, status) => 
                        string.Format ("removed role <{0}> from user <{1}>", data.Get ("role"), item),
                    "User: the username of the user\nRole: the name of the role removed from the user");
            }
        }

        #endregion

        #region User Logging Settings Changed

        public static readonly Guid LoggingSettingsChangedIdentifier = new Guid ("C72E7BE0-355C-424E-80DC-057E51927098");

        public static IAuditEventType LoggingSettingsChanged
        {
            get
            {
                // The item here is an AssignedAuditEventType rather than a user. The result of
                // GetBool("newEnabled") leads the sentence and the item is placed in the brackets.
                return new SimpleAuditEventType<IAuditUserEvent> (LoggingSettingsChangedIdentifier,
                    "Logging Settings Changed",
                    "When an administrator enables or disables a logging setting",
                    typeof(AssignedAuditEventType),
                    new[] { ParentCategory },
                    (item, data, status) =>
                        string.Format("{0} logging setting <{1}>", data.GetBool("newEnabled"), item),
                    "Event: the name of the logging event\nNew Enabled: (boolean) whether or not the logging event is enabled");
            }
        }
        #endregion

        #region Global settings changed

        public static readonly Guid GlobalSettingsChangedIdentifier = new Guid("E8943BDF-E1E1-4BF0-B645-5C347C3C59D1");

        public static IAuditEventType GlobalSettingsChanged
        {
            get
            {
                // The item is a Setting and both values come from data. Setting X changed from 1
                // to 2 renders "changed global setting <X> from <1> to <2>".
                return new SimpleAuditEventType<IAuditUserEvent>(GlobalSettingsChangedIdentifier,
                    "Global Settings Changed",
                    "When an administrator changes a global setting",
                    typeof(Setting),
                    new[] {ParentCategory},
                    (item, data, status) =>
                        string.Format("changed global setting <{0}> from <{1}> to <{2}>", item, data.Get("oldValue"), data.Get("newValue")),
                    "Setting: the name of the setting\nOld Value: the old value of the setting\nNew Value: the new value of the setting");
            }
        }
        #endregion

        #region SysLog Settings Changed

        public static readonly Guid SysLogSettingsChangedIdentifier = new Guid ("8BCB0B81-A849-4827-8B27-F3304A1615C9");
        
        public static IAuditEventType SysLogSettingsChanged
        {
            get
            {
                // The sentence is fixed text followed by a space and whatever
                // GetSysLogConfigChanges() builds from the data; the item is not used.
                return new SimpleAuditEventType<IAuditUserEvent> (SysLogSettingsChangedIdentifier,
                    "Sys Log Settings Changed",
                    "When an administrator Changes SysLog Configuration",
                    typeof(AssignedAuditEventType),
                    new[] { ParentCategory },
                    (item, data, status) =>
                        string.Format("Syslogging setting updated {0}", data.GetSysLogConfigChanges()),
                    "Event: the name of the logging event\nOld Host: the old host of the sys log\nOld Post: the old post of the sys log\nOld Facility: the old facility of the sys log\nNew Host: the new host of the sys log\nNew Post: the new post of the sys log\nNew Facility: the new facility of the sys log");
            }
        }

        #endregion



        #region SysLogEnabled

        public static readonly Guid SysLogEnabledIdentifier = new Guid ("EBCF995D-9B3E-463B-B256-E560E7439243");
        
        public static IAuditEventType SysLogEnabled
        {
            get
            {
                // Only the "newEnabled" data entry feeds the message; the item is ignored by the
                // formatter.
                return new SimpleAuditEventType<IAuditUserEvent> (SysLogEnabledIdentifier,
                    "Sys Log Settings Changed",
                    "When an administrator enables or disables SysLog",
                    typeof(AssignedAuditEventType),
                    new[] { ParentCategory },
                    (item, data, status) =>
                        string.Format("Syslogging settings were {0}", data.GetBool("newEnabled")),
                    "Event: the name of the logging event\nNew Enabled: (boolean) whether or not SysLog is enabled");
            }
        }

        #endregion

        #region Not Used

        public static readonly Guid UserNameChangedIdentifier = new Guid ("599C9BC6-4B53-4FB4-A217-E3095A0D8C96");

        public static IAuditEventType UserNameChanged
        {
            get
            {
                // The types in this group pass only an identifier, a name, a description and the
                // named parentCategory argument, with no item type, formatter or help text, and
                // each is chained through NotUsed(). They are still listed in AvailableEventTypes.
                return new SimpleAuditEventType<IAuditUserEvent> (UserNameChangedIdentifier,
                    "User Full Name Changed",
                    "When the full name of a user is changed",
                    parentCategory: new[] { ParentCategory }).NotUsed();
            }
        }

        public static readonly Guid UserEmailChangedIdentifier = new Guid ("4D0DF4BD-E0B5-4195-B656-27249E258E3A");

        public static IAuditEventType UserEmailChanged
        {
            get
            {
                return new SimpleAuditEventType<IAuditUserEvent> (UserEmailChangedIdentifier,
                    "User Email Changed",
                    "When the email of a user is changed",
                    parentCategory: new[] { ParentCategory }).NotUsed();
            }
        }

        public static readonly Guid UserPasswordChangedIdentifier = new Guid ("93E837CE-B4C3-40F4-B0C9-DD8BD9C259B9");

        public static IAuditEventType UserPasswordChanged
        {
            get
            {
                return new SimpleAuditEventType<IAuditUserEvent> (UserPasswordChangedIdentifier,
                    "User Password Changed",
                    "When a user's password is changed",
                    parentCategory: new[] { ParentCategory }).NotUsed();
            }
        }

        public static readonly Guid UserChangeEnabledIdentifier = new Guid ("785522E1-D84C-4029-8889-05F89033B71F");

        public static IAuditEventType UserChangeEnabled
        {
            get
            {
                return new SimpleAuditEventType<IAuditUserEvent> (UserChangeEnabledIdentifier,
                    "User Enabled Status Changed",
                    "When a user is enabled or disabled",
                    parentCategory: new[] { ParentCategory }).NotUsed();
            }
        }

        public static readonly Guid UserForcePasswordChangeIdentifier = new Guid ("AC8190A3-7320-45F0-8552-0450405CA167");

        public static IAuditEventType UserForcePasswordChange
        {
            get
            {
                return new SimpleAuditEventType<IAuditUserEvent> (UserForcePasswordChangeIdentifier,
                    "User Force Password Change Status Changed",
                    "When the user setting for 'Forced to Change Password' is changed",
                    parentCategory: new[] { ParentCategory }).NotUsed();
            }
        }

        public static readonly Guid UserLockedoutChangeIdentifier = new Guid ("C84E66BB-8B48-4170-A96B-586B2CB4AC9D");

        public static IAuditEventType UserLockedOutChange
        {
            get
            {
                return new SimpleAuditEventType<IAuditUserEvent> (UserLockedoutChangeIdentifier,
                    "User Locked Out Status Changed",
                    "When the lock-out for a user is set or cleared",
                    parentCategory: new[] { ParentCategory }).NotUsed();
            }
        }

        public static readonly Guid UserCopiedIdentifier = new Guid ("D3CE57F0-4398-4D16-9D0C-5F8D26E24C4B");

        public static IAuditEventType UserCopied
        {
            get
            {
                return new SimpleAuditEventType<IAuditUserEvent> (UserCopiedIdentifier,
                    "User Access Copied",
                    "When a user's roles and/or password access are copied from another user",
                    parentCategory: new[] { ParentCategory }).NotUsed();
            }
        }

        #endregion

        public override void SetTarget (object target)
        {
            // Because of the `as` cast, any object that is not an IUser becomes null. Passing one
            // clears a previously set target instead of throwing.
            SetTarget (target as IUser, SetOptions.OneSide);
        }
    }
}
