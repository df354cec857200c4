/*
 * Defines the audit event types for creating, deleting and updating a comment requirement. Each
 * event type is built by a static property as a SimpleAuditEventType that carries a fixed Guid, a
 * display name, a description, the RequireComment item type, the "Comment Events" category, a
 * message formatter and a text describing the event's data fields. AvailableEventTypes gathers the
 * three into one list on first use and keeps it.
 */
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data {
    public abstract class AuditRequireCommentEventBase : AuditEvent, IAuditRequireCommentEvent {
        public const string ParentCategory = "Comment Events";

        /// <summary>
        /// Stays null until AvailableEventTypes is first read and then holds the list built at that
        /// moment.
        /// </summary>
        static IEnumerable<IAuditEventType> _eventTypes;

        public static readonly Type ItemType = typeof (RequireComment);

        /// <summary>
        /// These Guids are the identifiers handed to each event type, one per action, so changing
        /// one gives a different identity to that action's event type.
        /// </summary>
        public static readonly Guid RequireCommentCreatedIdentifier = new Guid("6E97DF9F-3B69-4C87-92D3-34EB38EDC544");
        public static readonly Guid RequireCommentDeletedIdentifier = new Guid("9C68B812-D43D-471A-B30E-66D078675243");
        public static readonly Guid RequireCommentUpdatedIdentifier = new Guid("FBDCCC7A-B10F-4564-877A-8731C1436D2F");

        public AuditRequireCommentEventBase() {
            SelviTia.Support.PartialClassInitializer<AuditRequireCommentEventBase>.Initialize(this);
        }

        public static IEnumerable<IAuditEventType> AvailableEventTypes {
            get {
                // Each property below builds a new instance on every read, so later reads of
                // RequireCommentCreated return objects other than the ones kept in this cached
                // list.
                return _eventTypes ?? (_eventTypes = new[] {
                    RequireCommentCreated,
                    RequireCommentDeleted,
                    RequireCommentUpdated
                });
            }
        }

        public static IAuditEventType RequireCommentCreated {
            get {
                // The message depends on the outcome: when AuditEvent.Success(status) is true it
                // reads "created comment requirement <item>", and otherwise "created a comment
                // requirement in <item>". The item is formatted through its ToString.
                return new SimpleAuditEventType<IAuditRequireCommentEvent>(RequireCommentCreatedIdentifier, "Comment Requirement Created", "When a user creates a new comment requirement", ItemType, new[] {ParentCategory}, (item, data, status) => AuditEvent.Success(status) ? string.Format("created comment requirement <{0}>", item) : string.Format("created a comment requirement in <{0}>", item), "Entry Or Folder: the full path of the associated entry or folder\nComment Trigger: the name of the comment trigger");
            }
        }

        public static IAuditEventType RequireCommentDeleted {
            get {
                // Unlike the created event, the delete and update messages ignore status and give
                // the same wording whatever the outcome.
                return new SimpleAuditEventType<IAuditRequireCommentEvent>(RequireCommentDeletedIdentifier, "Comment Requirement Deleted", "When a user deletes a comment requirement", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("deleted comment requirement <{0}>", item), "Entry Or Folder: the full path of the associated entry or folder\nComment Trigger: the name of the comment trigger");
            }
        }

        public static IAuditEventType RequireCommentUpdated {
            get {
                return new SimpleAuditEventType<IAuditRequireCommentEvent>(RequireCommentUpdatedIdentifier, "Comment Requirement Updated", "When a user updates a comment requirement", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("updated comment requirement <{0}>", item), "Entry Or Folder: the full path of the associated entry or folder\nComment Trigger: the name of the comment trigger");
            }
        }
    }
}
