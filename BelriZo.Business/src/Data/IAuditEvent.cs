/*
 * Describes one stored audit entry: which event type fired, in which session, and the objects
 * involved. Most involved objects are kept as a nullable Guid paired with a name string rather
 * than as object references. The assigned event type and session are the settable references, each
 * with a Set method taking SetOptions. The last members give display text, item data and a status
 * that is never null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelriZo.Business.Data
{
    public interface IAuditEvent : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        Guid Id
        {
            get;
            set;
        }

        DateTimeOffset? RecordCreatedAt
        {
            get;
            set;
        }

        DateTimeOffset? RecordModifiedAt
        {
            get;
            set;
        }

        int RecordVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Each Id and Name pair from here down stores one object's Guid and name; the Guid is
        /// nullable, so an event need not involve that kind of object.
        /// </summary>
        Guid? ChallengePolicyId
        {
            get;
            set;
        }

        string ChallengePolicyName
        {
            get;
            set;
        }

        Guid? ClientConfigId
        {
            get;
            set;
        }

        string ClientConfigName
        {
            get;
            set;
        }

        Guid? CredentialHostId
        {
            get;
            set;
        }

        string CredentialHostName
        {
            get;
            set;
        }

        Guid? CredentialObjectId
        {
            get;
            set;
        }

        string CredentialObjectName
        {
            get;
            set;
        }

        Guid? CredObjActionId
        {
            get;
            set;
        }

        string CredObjActionName
        {
            get;
            set;
        }

        /// <summary>
        /// EmailTemplateName has no Id partner, unlike the neighbouring pairs.
        /// </summary>
        string EmailTemplateName
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so the value can be true, false or not set, and not set is different from
        /// false.
        /// </summary>
        bool? Enrolled
        {
            get;
            set;
        }

        Guid? ItemId
        {
            get;
            set;
        }

        string ItemPath
        {
            get;
            set;
        }

        /// <summary>
        /// The interface fixes no schema for this JSON text.
        /// </summary>
        string JsonString
        {
            get;
            set;
        }

        Guid? NotificationId
        {
            get;
            set;
        }

        string NotificationName
        {
            get;
            set;
        }

        Guid? ParentCredentialObjectId
        {
            get;
            set;
        }

        string ParentCredentialObjectName
        {
            get;
            set;
        }

        Guid? PasswordProfileId
        {
            get;
            set;
        }

        string PasswordProfileName
        {
            get;
            set;
        }

        Guid? QuestionId
        {
            get;
            set;
        }

        string QuestionName
        {
            get;
            set;
        }

        Guid? RoleId
        {
            get;
            set;
        }

        string RoleName
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable stored status; EventStatus below is a non-nullable AuditStatusEnum, so it must
        /// still return a value when this is null.
        /// </summary>
        AuditStatusEnum? Status
        {
            get;
            set;
        }

        Guid? SubRoleId
        {
            get;
            set;
        }

        string SubRoleName
        {
            get;
            set;
        }

        string UsageComment
        {
            get;
            set;
        }

        Guid? UserId
        {
            get;
            set;
        }

        string UserName
        {
            get;
            set;
        }

        Guid? UserPolicyId
        {
            get;
            set;
        }

        string UserPolicyName
        {
            get;
            set;
        }

        /// <summary>
        /// Links the event to its assigned event type record, which holds the Enabled switch and
        /// the message builder.
        /// </summary>
        IAssignedAuditEventType AssignedEventType
        {
            get;
            set;
        }

        IAuditSession Session
        {
            get;
            set;
        }

        /// <summary>
        /// These Set methods take SetOptions, which the plain property setters cannot pass.
        /// </summary>
        void SetAssignedEventType(IAssignedAuditEventType value, SelviTia.Support.SetOptions options);

        void SetSession(IAuditSession value, SelviTia.Support.SetOptions options);
        /// <summary>
        /// Read-only and typed as IAuditEventType, unlike the settable AssignedEventType above.
        /// </summary>
        IAuditEventType EventType { get; }
        
        /// <summary>
        /// Returns the event's display text as one string.
        /// </summary>
        string GetDisplayMessage();

        /// <summary>
        /// Returns item details as a string-to-string dictionary.
        /// </summary>
        Dictionary<string, string> GetItemData();

        AuditStatusEnum EventStatus { get; }
    }
}
