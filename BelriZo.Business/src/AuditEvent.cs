/*
 * Turns an audit event record from the data layer (IAuditEvent) into a plain business object.
 * FromDataModel copies every field across one for one, builds the nested event type and session
 * through their own FromDataModel factories, and turns the nullable creation time into local time.
 * Most related entities appear as a nullable id plus a name string. The id and the name are read
 * from the model separately, so either one can be null without the other. The object keeps no
 * shared state and can be changed freely after it is built.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public class AuditEvent
    {
        public Guid Id { get; set; }
        public DateTime LoggedAt { get; set; }
        public AssignedAuditEventType AssignedEventType { get; set; }
        /// <summary>
        /// Null when the data model has no session, because AuditSession.FromDataModel returns null
        /// for a null input.
        /// </summary>
        public AuditSession Session { get; set; }
        public string JsonString { get; set; }
        public AuditStatusEnum Status { get; set; }
        public String UsageComment { get; set; }
        
        /// <summary>
        /// From here on, each nullable id and the name after it are copied straight from the model
        /// with no lookup, so the name is whatever the record stored and may not match the entity's
        /// current name.
        /// </summary>
        public Guid? ClientConfigId { get; set; }
        
        public string ClientConfigName { get; set; }
        
        public Guid? CredentialObjectId { get; set; }
        
        public string CredentialObjectName { get; set; }
        
        public Guid? ParentCredentialObjectId { get; set; }
        
        public string ParentCredentialObjectName { get; set; }
        
        public Guid? CredObjActionId { get; set; }
        
        public string CredObjActionName { get; set; }
        
        public Guid? PasswordProfileId { get; set; }
        
        public string PasswordProfileName { get; set; }
        
        public Guid? RoleId { get; set; }
        
        public string RoleName { get; set; }
        
        public Guid? SubRoleId { get; set; }
        
        public string SubRoleName { get; set; }
        
        public Guid? UserId { get; set; }
        
        public string UserName { get; set; }
        
        public Guid? NotificationId { get; set; }
        
        public string NotificationName { get; set; }
        
        public Guid? CredentialHostId { get; set; }
        
        public string CredentialHostName { get; set; }
        
        public Guid? UserPolicyId { get; set; }
        
        public string UserPolicyName { get; set; }
        
        public Guid? ChallengePolicyId { get; set; }
        
        public string ChallengePolicyName { get; set; }
        
        public Guid? QuestionId { get; set; }
        
        public string QuestionName { get; set; }
        
        /// <summary>
        /// Unlike the fields above, the email template has only a name and no id.
        /// </summary>
        public string EmailTemplateName { get; set; }

        /// <summary>
        /// Returns null for a null model, so callers can map an optional reference without checking
        /// it first. Otherwise it builds a new instance and copies every field from the model.
        /// </summary>
        public static AuditEvent FromDataModel(IAuditEvent model)
        {
            if (model == null) {
                return null;
            }
            var result = new AuditEvent
            {
                Id = model.Id
                , LoggedAt = !model.RecordCreatedAt.HasValue
                    ? DateTime.MinValue
                    : model.RecordCreatedAt.Value.LocalDateTime
                , AssignedEventType = AssignedAuditEventType.FromDataModel(model.AssignedEventType)
                , Session = AuditSession.FromDataModel(model.Session)
                , JsonString = model.JsonString
                , Status = model.EventStatus
                , UsageComment = model.UsageComment
                , ClientConfigId = model.ClientConfigId
                , ClientConfigName = model.ClientConfigName
                , CredentialObjectId = model.CredentialObjectId
                , CredentialObjectName = model.CredentialObjectName
                , ParentCredentialObjectId = model.ParentCredentialObjectId
                , ParentCredentialObjectName = model.ParentCredentialObjectName
                , CredObjActionId = model.CredObjActionId
                , CredObjActionName = model.CredObjActionName
                , PasswordProfileId = model.PasswordProfileId
                , PasswordProfileName = model.PasswordProfileName
                , RoleId = model.RoleId
                , RoleName = model.RoleName
                , SubRoleId = model.SubRoleId
                , SubRoleName = model.SubRoleName
                , UserId = model.UserId
                , UserName = model.UserName
                , NotificationId = model.NotificationId
                , NotificationName = model.NotificationName
                , CredentialHostId = model.CredentialHostId
                , CredentialHostName = model.CredentialHostName
                , UserPolicyId = model.UserPolicyId
                , UserPolicyName = model.UserPolicyName
                , ChallengePolicyId = model.ChallengePolicyId
                , ChallengePolicyName = model.ChallengePolicyName
                , QuestionId = model.QuestionId
                , QuestionName = model.QuestionName
                , EmailTemplateName = model.EmailTemplateName
            };
            return result;
        }

    }
}
