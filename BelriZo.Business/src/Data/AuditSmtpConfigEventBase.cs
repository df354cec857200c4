/*
 * Defines the single audit event type for updates to the SMTP configuration. AvailableEventTypes
 * caches a one-element list on first read, while each read of SmtpConfigUpdated builds a new
 * instance tied to the SmtpConfig item type.
 */
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data {
    public abstract class AuditSmtpConfigEventBase : AuditEvent, IAuditSmtpConfigEvent {
        public const string ParentCategory = "SMTP Configuration Events";

        static IEnumerable<IAuditEventType> _eventTypes;

        public static readonly Type ItemType = typeof (Data.SmtpConfig);

        public static readonly Guid SmtpConfigUpdatedIdentifier = new Guid("DBE33F0A-694A-4552-A5F9-11671BB28FEC");

        public AuditSmtpConfigEventBase() {
            SelviTia.Support.PartialClassInitializer<AuditSmtpConfigEventBase>.Initialize(this);
        }

        public static IEnumerable<IAuditEventType> AvailableEventTypes {
            get {
                // The cached list keeps the instance made on first access, and later property
                // reads return different instances.
                return _eventTypes ?? (_eventTypes = new[] {
                    SmtpConfigUpdated
                });
            }
        }

        public static IAuditEventType SmtpConfigUpdated {
            get {
                // The item is formatted through its ToString, giving for example "updated smtp
                // configuration <mailuser>" when that is the text it produces.
                return new SimpleAuditEventType<IAuditSmtpConfigEvent>(SmtpConfigUpdatedIdentifier, "SMTP Configuration Updated", "When a user updates the SMTP settings from the settings menu", ItemType, new[] {ParentCategory}, (item, data, status) => string.Format("updated smtp configuration <{0}>", item), "Smtp Config: the SMTP username");
            }
        }
    }
}
