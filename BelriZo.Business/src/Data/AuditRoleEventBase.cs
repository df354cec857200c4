/*
 * Defines the role audit event: a lazily cached list of five event types (role created, deleted,
 * renamed, sub-role added, sub-role removed) and a Target property that links the event to a Role.
 * Each event type is built fresh by a static property from a fixed Guid, a display name, a
 * description, the Role item type, the "Role Events" category and a formatter that turns the item
 * and its data into a message. Setting the target through the property, either SetTarget overload
 * or the mapped field raises a change notice only when the reference actually changes.
 */
using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using SelviTia.Support;

namespace BelriZo.Business.Data {
    public abstract class AuditRoleEventBase : AuditEvent, IAuditRoleEvent {
        public const string ParentCategory = "Role Events";
        /// <summary>
        /// This name is passed to NotifyPropertyChanged whenever the target changes.
        /// </summary>
        public const string TargetProperty = "Target";

        static IEnumerable<IAuditEventType> _eventTypes;

        public static readonly Type ItemType = typeof (Role);

        public static readonly Guid RoleCreatedIdentifier = new Guid("72E52909-E224-4D5F-9A42-77DBD358E192");
        public static readonly Guid RoleDeletedIdentifier = new Guid("940F72F1-3B62-4FC1-8A13-D0CECEFEB788");
        public static readonly Guid RoleNameChangedIdentifier = new Guid("57A49AA2-68EF-47E8-A6FB-99F021790B7D");

        /// <summary>
        /// Under FieldLowercaseUnderscore access, ActiveRecord reads and writes this field
        /// directly, so loading an event from the database sets the target without raising a change
        /// notice.
        /// </summary>
        private IRole _target;

        public AuditRoleEventBase() {
            PartialClassInitializer<AuditRoleEventBase>.Initialize(this);
        }

        /// <summary>
        /// With Insert and Update set to false, the TargetId column is read through this
        /// association but never written by it.
        /// </summary>
        [BelongsTo("TargetId", Insert = false, Update = false, Type = typeof (Role), Access = PropertyAccess.FieldLowercaseUnderscore)]
        public virtual IRole Target {
            get {
                return _target;
            }
            set {
                // Assigning the same instance again is a no-op, so listeners only hear about real
                // changes of reference.
                if (!ReferenceEquals(_target, value)) {
                    _target = value; NotifyPropertyChanged(TargetProperty);
                }
            }
        }

#pragma warning disable 109
        /// <summary>
        /// Gives the same result as the Target setter: it stores the value and notifies only when
        /// the reference differs.
        /// </summary>
        public new virtual void SetTarget(IRole value, SetOptions options) {
            if (!ReferenceEquals(_target, value)) {
                _target = value; NotifyPropertyChanged(TargetProperty);
            }
        }
#pragma warning restore 109

        public static IEnumerable<IAuditEventType> AvailableEventTypes {
            get {
                // RoleAddSubRoleIdentifier and RoleRemoveSubRoleIdentifier are declared further
                // down, but static field initializers have all run before any outside caller can
                // reach this getter, so both Guids are already set when the list is built.
                return _eventTypes ?? (_eventTypes = new[] {
                    RoleCreated,
                    RoleDeleted,
                    RoleNameChanged,
                    RoleAddSubRole,
                    RoleRemoveSubRole
                });
            }
        }

        public static IAuditEventType RoleCreated {
            get {
                return new SimpleAuditEventType<IAuditRoleEvent>(RoleCreatedIdentifier, "Role Created", "When a role is created", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("created role <{0}>", item), "Role: the name of the role");
            }
        }

        public static IAuditEventType RoleDeleted {
            get {
                // Unlike the other role types, this one calls SetDbTarget(false) on the built
                // instance before returning it.
                return new SimpleAuditEventType<IAuditRoleEvent>(RoleDeletedIdentifier, "Role Deleted", "When a role is deleted", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("deleted role <{0}>", item), "Role: the name of the role").SetDbTarget(false);
            }
        }

        public static IAuditEventType RoleNameChanged {
            get {
                // The new name comes from the event data under "newName". For item "Admins" and
                // newName "Operators", the message is "renamed role <Admins> to <Operators>".
                return new SimpleAuditEventType<IAuditRoleEvent>(RoleNameChangedIdentifier, "Role Renamed", "When a role is renamed", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("renamed role <{0}> to <{1}>", item, data.Get("newName")), "Role: the name of the role\nNew Name: the new name of the role");
            }
        }

        public static IAuditEventType RoleAddSubRole {
            get {
                // Note the argument order: the sub-role taken from data under "subRole" goes
                // first, and the role item second.
                var eventType = new SimpleAuditEventType<IAuditRoleEvent>(RoleAddSubRoleIdentifier, "Role Gained Subrole", "When a sub-role is added to a role", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("added sub-role <{0}> to role <{1}>", data.Get("subRole"), item), "Role: the name of the role\nSub Role: the name of the sub-role added to the role");
                return eventType;
            }
        }

        public static readonly Guid RoleAddSubRoleIdentifier = new Guid("42B28A7E-5977-48BB-8A90-2D911FF64E65");

        public static IAuditEventType RoleRemoveSubRole {
            get {
                var eventType = new SimpleAuditEventType<IAuditRoleEvent>(RoleRemoveSubRoleIdentifier, "Role Lost Subrole", "When a sub-role is removed from a role", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("removed sub-role <{0}> from role <{1}>", data.Get("subRole"), item), "Role: the name of the role\nSub Role: the name of the sub-role removed from the role");
                return eventType;
            }
        }

        public static readonly Guid RoleRemoveSubRoleIdentifier = new Guid("C097AB23-A87E-4D66-9187-780EDBE426AF");

        /// <summary>
        /// The "as" cast turns any target that is not an IRole into null, which clears an existing
        /// target and raises a change notice.
        /// </summary>
        public override void SetTarget(object target) {
            SetTarget(target as IRole, SetOptions.OneSide);
        }
    }
}
