/*
 * Defines the session audit event types: log on, log off, identity verified and access denied.
 * Each static property builds a new SimpleAuditEventType in the "Session Events" category, and
 * AvailableEventTypes caches all four on first read. Session types pass null as their item type,
 * so they are not tied to an audited object.
 */
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data {
    public abstract class AuditSessionEventBase : AuditEvent, IAuditSessionEvent {
        public const string ParentCategory = "Session Events";

        static IEnumerable<IAuditEventType> _eventTypes;

        public static readonly Type ItemType = typeof (CredentialObject);

        public static readonly Guid SessionLogOnIdentifier = new Guid("E2AD7EAF-6B36-453C-AD5D-B2A6663D36FE");
        public static readonly Guid SessionLogOffIdentifier = new Guid("3D2B5B29-05D5-476D-80AA-2DC02F2E0072");
        public static readonly Guid SessionIdentityVerifiedIdentifier = new Guid("41AFDCE5-38D6-4E4B-AB55-CAFDC5F3DBD0");
        public static readonly Guid AccessDeniedIdentifier = new Guid("59C2CBF8-26A0-4C10-8E53-40F4BB8A3BC8");

        public AuditSessionEventBase() {
            SelviTia.Support.PartialClassInitializer<AuditSessionEventBase>.Initialize(this);
        }

        public static IEnumerable<IAuditEventType> AvailableEventTypes {
            get {
                // AccessDenied is part of this list even though it is built with NotUsed().
                return _eventTypes ?? (_eventTypes = new[] {
                    SessionLogOn,
                    SessionLogOff,
                    IdentityVerified,
                    AccessDenied
                });
            }
        }

        public static IAuditEventType SessionLogOn {
            get {
                // The log on and log off messages are constant strings that ignore item, data and
                // status.
                return new SimpleAuditEventType<IAuditSessionEvent>(SessionLogOnIdentifier, "Session Log On", "When a user logs into the client or website", null, new[] {ParentCategory}, (item, data, status) => "logged on", "(No additional data)");
            }
        }

        public static IAuditEventType SessionLogOff {
            get {
                return new SimpleAuditEventType<IAuditSessionEvent>(SessionLogOffIdentifier, "Session Log Off", "When a user logs out of the website", null, new[] {ParentCategory}, (item, data, status) => "logged off", "(No additional data)");
            }
        }

        public static IAuditEventType IdentityVerified {
            get {
                // Reads the data with the indexer under "authenticationType". For the value
                // "OAuth", the message is "verified via OAuth".
                return new SimpleAuditEventType<IAuditSessionEvent>(SessionIdentityVerifiedIdentifier, "Identity Verified", "When a user's identity is verified (such as via OAuth)", null, new[] {ParentCategory}, (item, data, status) => string.Format("verified via {0}", data["authenticationType"]), "Authentication Type: the type of authentication used to verify the user's identity");
            }
        }

        public static IAuditEventType AccessDenied {
            get {
                // Has no message formatter and an empty data description, and NotUsed() is applied
                // to the instance it returns.
                return new SimpleAuditEventType<IAuditSessionEvent>(AccessDeniedIdentifier, "Access Denied", "When a user attempts an action for which they do not have permission", null, new[] {ParentCategory}, null, "").NotUsed();
            }
        }
    }
}
