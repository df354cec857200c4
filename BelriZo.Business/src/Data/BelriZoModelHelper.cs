/*
 * Describes the entity model as plain data and hands it to ModelInformation. GetTypes lists the 66
 * entity classes. GetConcreteTypeMap pairs each key type with the class behind it. GetAuditTables
 * picks a subset of the classes, and GetAuditRelationInfo declares relations between classes by
 * type pair, kind, two names and a flag. GetModelInfo calls all four and adds RevisionHistory,
 * with its RevisionNumber and RevisionDate names, as the revision entity. No field or cache is
 * shared, and each method builds a new array on every call, so the methods can be called in any
 * order and any number of times.
 */
using System;
using System.Collections.Generic;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Holds only static methods and no fields; it is not marked static, so an instance can be
    /// created but carries nothing. As written the lists agree with each other: every class named
    /// in GetAuditTables, GetAuditRelationInfo and GetModelInfo is in GetTypes, and every class in
    /// GetTypes is a value in GetConcreteTypeMap under at least one key. A class added to the model
    /// keeps that agreement only if it goes into both GetTypes and GetConcreteTypeMap. Adding it to
    /// GetAuditTables or to a relation is a separate choice.
    /// </summary>
    public class BelriZoModelHelper
    {
        /// <summary>
        /// Returns the 66 entity classes, ordered by name with case ignored, so CredentialObject
        /// comes before CredObjAction. This is the widest of the lists: GetAuditTables takes 33 of
        /// these classes, and several, such as Install, IpFilteringPolicy, ManualTrigger,
        /// ScheduledTrigger, Setting and UserInfo, take part in no relation of
        /// GetAuditRelationInfo. GetModelInfo passes this array as the first argument of
        /// ModelInformation.
        /// </summary>
        public static Type[] GetTypes()
        {
            // The array is created on every call, so a caller that sorts or overwrites it changes
            // only its own copy and later calls still see the full list.
            return new Type[]
            {
                typeof(AccessRow),
                typeof(AnswerMedia),
                typeof(AssignedAuditEventType),
                typeof(AuditEvent),
                typeof(AuditSession),
                typeof(Challenge),
                typeof(ChallengePolicy),
                typeof(ClientConfig),
                typeof(CommentTrigger),
                typeof(ConfigRule),
                typeof(Credential),
                typeof(CredentialAccessToken),
                typeof(CredentialGroup),
                typeof(CredentialHost),
                typeof(CredentialObject),
                typeof(CredObjAction),
                typeof(CustomField),
                typeof(EmailDetails),
                typeof(EmailSettings),
                typeof(ErrorLog),
                typeof(ExpectedAnswer),
                typeof(FileAttachment),
                typeof(FileAttachmentData),
                typeof(Install),
                typeof(IpFilteringPolicy),
                typeof(ManualTrigger),
                typeof(Notification),
                typeof(NotificationTrigger),
                typeof(NotifyAction),
                typeof(PasswordProfile),
                typeof(PermissionSet),
                typeof(ProcessorInstance),
                typeof(ProxyData),
                typeof(ProxyPostUrl),
                typeof(ProxyRedirectUrl),
                typeof(ProxyRootCertificate),
                typeof(ProxySessionRecord),
                typeof(Question),
                typeof(RdpTargetThumbprint),
                typeof(RequireComment),
                typeof(ResetData),
                typeof(ResetUser),
                typeof(RevisionHistory),
                typeof(Role),
                typeof(ScheduledTrigger),
                typeof(Setting),
                typeof(SmtpConfig),
                typeof(SshServerKeyHash),
                typeof(SysLog),
                typeof(Tag),
                typeof(TaskActionConfiguration),
                typeof(TaskConfiguration),
                typeof(TaskExecutionLock),
                typeof(TaskExecutionLog),
                typeof(Template),
                typeof(TemplateContent),
                typeof(TriggerInstance),
                typeof(User),
                typeof(UserDirectory),
                typeof(UserInfo),
                typeof(UserOptions),
                typeof(UserPolicy),
                typeof(VirtualDirectory),
                typeof(VirtualFile),
                typeof(VirtualFileData),
                typeof(VirtualFileMetadata)
            };
        }

        public static IEnumerable<KeyValuePair<Type, Type>> GetConcreteTypeMap()
        {
            // Some classes appear twice, once for the local interface and once for the matching
            // interface in a Pleasant.Processing, BeltaTor.Model, Pleasant.Templating or
            // Pleasant.VirtualFileSystem namespace. Both keys must stay, because each interface is
            // resolved separately; dropping one leaves that interface with no concrete class.
            // Every key is unique, and each class here must also be listed in GetTypes.
            return new KeyValuePair<Type, Type>[]
            {
                new KeyValuePair<Type, Type>(typeof(IAccessRow), typeof(AccessRow)),
                new KeyValuePair<Type, Type>(typeof(IAnswerMedia), typeof(AnswerMedia)),
                new KeyValuePair<Type, Type>(typeof(IAssignedAuditEventType), typeof(AssignedAuditEventType)),
                new KeyValuePair<Type, Type>(typeof(IAuditEvent), typeof(AuditEvent)),
                new KeyValuePair<Type, Type>(typeof(IAuditSession), typeof(AuditSession)),
                new KeyValuePair<Type, Type>(typeof(IChallenge), typeof(Challenge)),
                new KeyValuePair<Type, Type>(typeof(IChallengePolicy), typeof(ChallengePolicy)),
                new KeyValuePair<Type, Type>(typeof(IClientConfig), typeof(ClientConfig)),
                new KeyValuePair<Type, Type>(typeof(ICommentTrigger), typeof(CommentTrigger)),
                new KeyValuePair<Type, Type>(typeof(IConfigRule), typeof(ConfigRule)),
                new KeyValuePair<Type, Type>(typeof(ICredential), typeof(Credential)),
                new KeyValuePair<Type, Type>(typeof(ICredentialAccessToken), typeof(CredentialAccessToken)),
                new KeyValuePair<Type, Type>(typeof(ICredentialGroup), typeof(CredentialGroup)),
                new KeyValuePair<Type, Type>(typeof(ICredentialHost), typeof(CredentialHost)),
                new KeyValuePair<Type, Type>(typeof(ICredentialObject), typeof(CredentialObject)),
                new KeyValuePair<Type, Type>(typeof(ICredObjAction), typeof(CredObjAction)),
                new KeyValuePair<Type, Type>(typeof(ICustomField), typeof(CustomField)),
                new KeyValuePair<Type, Type>(typeof(IEmailDetails), typeof(EmailDetails)),
                new KeyValuePair<Type, Type>(typeof(IEmailSettings), typeof(EmailSettings)),
                new KeyValuePair<Type, Type>(typeof(IErrorLog), typeof(ErrorLog)),
                new KeyValuePair<Type, Type>(typeof(IExpectedAnswer), typeof(ExpectedAnswer)),
                new KeyValuePair<Type, Type>(typeof(IFileAttachment), typeof(FileAttachment)),
                new KeyValuePair<Type, Type>(typeof(IFileAttachmentData), typeof(FileAttachmentData)),
                new KeyValuePair<Type, Type>(typeof(IInstall), typeof(Install)),
                new KeyValuePair<Type, Type>(typeof(IIpFilteringPolicy), typeof(IpFilteringPolicy)),
                new KeyValuePair<Type, Type>(typeof(IManualTrigger), typeof(ManualTrigger)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.IManualTrigger), typeof(ManualTrigger)),
                new KeyValuePair<Type, Type>(typeof(INotification), typeof(Notification)),
                new KeyValuePair<Type, Type>(typeof(INotificationTrigger), typeof(NotificationTrigger)),
                new KeyValuePair<Type, Type>(typeof(INotifyAction), typeof(NotifyAction)),
                new KeyValuePair<Type, Type>(typeof(IPasswordProfile), typeof(PasswordProfile)),
                new KeyValuePair<Type, Type>(typeof(IPermissionSet), typeof(PermissionSet)),
                new KeyValuePair<Type, Type>(typeof(IProcessorInstance), typeof(ProcessorInstance)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.IProcessorInstance), typeof(ProcessorInstance)),
                new KeyValuePair<Type, Type>(typeof(IProxyData), typeof(ProxyData)),
                new KeyValuePair<Type, Type>(typeof(IProxyPostUrl), typeof(ProxyPostUrl)),
                new KeyValuePair<Type, Type>(typeof(IProxyRedirectUrl), typeof(ProxyRedirectUrl)),
                new KeyValuePair<Type, Type>(typeof(IProxyRootCertificate), typeof(ProxyRootCertificate)),
                new KeyValuePair<Type, Type>(typeof(IProxySessionRecord), typeof(ProxySessionRecord)),
                new KeyValuePair<Type, Type>(typeof(IQuestion), typeof(Question)),
                new KeyValuePair<Type, Type>(typeof(IRdpTargetThumbprint), typeof(RdpTargetThumbprint)),
                new KeyValuePair<Type, Type>(typeof(IRequireComment), typeof(RequireComment)),
                new KeyValuePair<Type, Type>(typeof(IResetData), typeof(ResetData)),
                new KeyValuePair<Type, Type>(typeof(IResetUser), typeof(ResetUser)),
                new KeyValuePair<Type, Type>(typeof(IRevisionHistory), typeof(RevisionHistory)),
                new KeyValuePair<Type, Type>(typeof(IRole), typeof(Role)),
                new KeyValuePair<Type, Type>(typeof(BeltaTor.Model.IRole), typeof(Role)),
                new KeyValuePair<Type, Type>(typeof(IScheduledTrigger), typeof(ScheduledTrigger)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.IScheduledTrigger), typeof(ScheduledTrigger)),
                new KeyValuePair<Type, Type>(typeof(ITaskActionConfiguration), typeof(TaskActionConfiguration)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskActionConfiguration), typeof(TaskActionConfiguration)),
                new KeyValuePair<Type, Type>(typeof(ITaskConfiguration), typeof(TaskConfiguration)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskConfiguration), typeof(TaskConfiguration)),
                new KeyValuePair<Type, Type>(typeof(ITaskExecutionLock), typeof(TaskExecutionLock)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskExecutionLock), typeof(TaskExecutionLock)),
                new KeyValuePair<Type, Type>(typeof(ITaskExecutionLog), typeof(TaskExecutionLog)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.Database.ITaskExecutionLog), typeof(TaskExecutionLog)),
                new KeyValuePair<Type, Type>(typeof(ISetting), typeof(Setting)),
                new KeyValuePair<Type, Type>(typeof(ISmtpConfig), typeof(SmtpConfig)),
                new KeyValuePair<Type, Type>(typeof(ISshServerKeyHash), typeof(SshServerKeyHash)),
                new KeyValuePair<Type, Type>(typeof(ISysLog), typeof(SysLog)),
                new KeyValuePair<Type, Type>(typeof(ITag), typeof(Tag)),
                new KeyValuePair<Type, Type>(typeof(ITemplate), typeof(Template)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Templating.ITemplate), typeof(Template)),
                new KeyValuePair<Type, Type>(typeof(ITemplateContent), typeof(TemplateContent)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Templating.ITemplateContent), typeof(TemplateContent)),
                new KeyValuePair<Type, Type>(typeof(ITriggerInstance), typeof(TriggerInstance)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.Processing.ITriggerInstance), typeof(TriggerInstance)),
                new KeyValuePair<Type, Type>(typeof(IUser), typeof(User)),
                new KeyValuePair<Type, Type>(typeof(BeltaTor.Model.IUser), typeof(User)),
                new KeyValuePair<Type, Type>(typeof(IUserDirectory), typeof(UserDirectory)),
                new KeyValuePair<Type, Type>(typeof(BeltaTor.Model.IUserDirectory), typeof(UserDirectory)),
                new KeyValuePair<Type, Type>(typeof(IUserInfo), typeof(UserInfo)),
                new KeyValuePair<Type, Type>(typeof(BeltaTor.Model.IUserInfo), typeof(UserInfo)),
                new KeyValuePair<Type, Type>(typeof(IUserOptions), typeof(UserOptions)),
                new KeyValuePair<Type, Type>(typeof(BeltaTor.Model.IUserOptions), typeof(UserOptions)),
                new KeyValuePair<Type, Type>(typeof(IUserPolicy), typeof(UserPolicy)),
                new KeyValuePair<Type, Type>(typeof(BeltaTor.Model.IUserPolicy), typeof(UserPolicy)),
                new KeyValuePair<Type, Type>(typeof(IVirtualDirectory), typeof(VirtualDirectory)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.VirtualFileSystem.IVirtualDirectory), typeof(VirtualDirectory)),
                new KeyValuePair<Type, Type>(typeof(IVirtualFile), typeof(VirtualFile)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.VirtualFileSystem.IVirtualFile), typeof(VirtualFile)),
                new KeyValuePair<Type, Type>(typeof(IVirtualFileData), typeof(VirtualFileData)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.VirtualFileSystem.IVirtualFileData), typeof(VirtualFileData)),
                new KeyValuePair<Type, Type>(typeof(IVirtualFileMetadata), typeof(VirtualFileMetadata)),
                new KeyValuePair<Type, Type>(typeof(Pleasant.VirtualFileSystem.IVirtualFileMetadata), typeof(VirtualFileMetadata))
            };
        }

        /// <summary>
        /// Private in a class that is not partial, so GetModelInfo is its only caller; it passes
        /// the result as the second argument of ModelInformation. Lists 33 of the 66 classes of
        /// GetTypes, not in alphabetical order. Role, User, RevisionHistory, Question and all
        /// Virtual and Task classes are among those left out. The final flag of each
        /// GetAuditRelationInfo entry follows membership in this list, as traced at that list.
        /// </summary>
        private static Type[] GetAuditTables()
        {
            // Nine of these classes, namely Install, CredObjAction, ProxyRootCertificate, Setting,
            // SshServerKeyHash, SysLog, ErrorLog, SmtpConfig and RdpTargetThumbprint, appear in no
            // GetAuditRelationInfo entry; the other 24 take part in at least one.
            return new Type[]
            {
                typeof(Credential),
                typeof(CredentialGroup),
                typeof(CustomField),
                typeof(Install),
                typeof(CredObjAction),
                typeof(AccessRow),
                typeof(ClientConfig),
                typeof(ConfigRule),
                typeof(CredentialObject),
                typeof(ProxyRootCertificate),
                typeof(ProxyData),
                typeof(Setting),
                typeof(ProxyPostUrl),
                typeof(ProxyRedirectUrl),
                typeof(PasswordProfile),
                typeof(FileAttachment),
                typeof(Notification),
                typeof(CredentialHost),
                typeof(SshServerKeyHash),
                typeof(SysLog),
                typeof(Tag),
                typeof(ErrorLog),
                typeof(CommentTrigger),
                typeof(PermissionSet),
                typeof(NotificationTrigger),
                typeof(RequireComment),
                typeof(EmailSettings),
                typeof(ProxySessionRecord),
                typeof(ResetData),
                typeof(SmtpConfig),
                typeof(AnswerMedia),
                typeof(EmailDetails),
                typeof(RdpTargetThumbprint)
            };
        }

        /// <summary>
        /// Returns 71 relations, 60 OneToMany and 11 ManyToMany, each built from two classes, a
        /// RelationTypeEnum value, two names and a flag. The three task entries at the end use the
        /// same argument order on one line each. A pair of classes may repeat with different names:
        /// UserOptions with UserPolicy appears twice, as DefaultResetPolicy/ResetUserOptions and
        /// DefaultPolicy/UserOptions. Notification likewise appears twice with User and twice with
        /// Role, so within this list the names, not the classes, tell such entries apart. Some
        /// entries pair a class with itself: CredentialGroup (Parent/Children), VirtualDirectory,
        /// CredentialObject and Role.
        /// </summary>
        public static IEnumerable<RelationInfo> GetAuditRelationInfo()
        {
            // In all 71 entries the last argument is true exactly when both classes are in
            // GetAuditTables. Traced: Credential with CredentialGroup, both listed, gives true.
            // AccessRow with Role gives false because Role is not listed. ResetData with ResetUser
            // gives false because only ResetData is listed. Tag with CredentialObject, a
            // ManyToMany entry, gives true.
            return new RelationInfo[]
            {
                new RelationInfo(
                    typeof(CredentialGroup),
                    typeof(CredentialGroup),
                    RelationTypeEnum.OneToMany,
                    "Parent",
                    "Children",
                    true),
                new RelationInfo(
                    typeof(Credential),
                    typeof(CredentialGroup),
                    RelationTypeEnum.OneToMany,
                    "CredentialGroup",
                    "Credentials",
                    true),
                new RelationInfo(
                    typeof(AccessRow),
                    typeof(Role),
                    RelationTypeEnum.OneToMany,
                    "Role",
                    "AccessRows",
                    false),
                new RelationInfo(
                    typeof(AccessRow),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "User",
                    "AccessRows",
                    false),
                new RelationInfo(
                    typeof(AuditEvent),
                    typeof(AuditSession),
                    RelationTypeEnum.OneToMany,
                    "Session",
                    "Events",
                    false),
                new RelationInfo(
                    typeof(AuditSession),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "User",
                    "AuditSessions",
                    false),
                new RelationInfo(
                    typeof(AuditEvent),
                    typeof(AssignedAuditEventType),
                    RelationTypeEnum.OneToMany,
                    "AssignedEventType",
                    "AuditEvents",
                    false),
                new RelationInfo(
                    typeof(ConfigRule),
                    typeof(ClientConfig),
                    RelationTypeEnum.OneToMany,
                    "ClientConfig",
                    "ConfigRules",
                    true),
                new RelationInfo(
                    typeof(ConfigRule),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "User",
                    "ConfigRules",
                    false),
                new RelationInfo(
                    typeof(ConfigRule),
                    typeof(Role),
                    RelationTypeEnum.OneToMany,
                    "Role",
                    "ConfigRules",
                    false),
                new RelationInfo(
                    typeof(RevisionHistory),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "User",
                    "RevisionHistories",
                    false),
                new RelationInfo(
                    typeof(CredentialGroup),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "Owner",
                    "PrivateCredentialGroups",
                    false),
                new RelationInfo(
                    typeof(AccessRow),
                    typeof(CredentialObject),
                    RelationTypeEnum.OneToMany,
                    "CredentialObject",
                    "AccessRows",
                    true),
                new RelationInfo(
                    typeof(CustomField),
                    typeof(CredentialObject),
                    RelationTypeEnum.OneToMany,
                    "CredentialObject",
                    "CustomFields",
                    true),
                new RelationInfo(
                    typeof(ProxyData),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "User",
                    "ProxyDatas",
                    false),
                new RelationInfo(
                    typeof(ProxyRedirectUrl),
                    typeof(Credential),
                    RelationTypeEnum.OneToMany,
                    "Credential",
                    "ProxyRedirectUrls",
                    true),
                new RelationInfo(
                    typeof(ProxyPostUrl),
                    typeof(Credential),
                    RelationTypeEnum.OneToMany,
                    "Credential",
                    "ProxyPostUrls",
                    true),
                new RelationInfo(
                    typeof(FileAttachment),
                    typeof(FileAttachmentData),
                    RelationTypeEnum.OneToMany,
                    "FileAttachmentData",
                    "FileAttachments",
                    false),
                new RelationInfo(
                    typeof(FileAttachment),
                    typeof(CredentialObject),
                    RelationTypeEnum.OneToMany,
                    "CredentialObject",
                    "FileAttachments",
                    true),
                new RelationInfo(
                    typeof(CredentialObject),
                    typeof(CredentialHost),
                    RelationTypeEnum.OneToMany,
                    "ScheduledCredentialHost",
                    "ScheduledCredentialObjects",
                    true),
                new RelationInfo(
                    typeof(CredentialHost),
                    typeof(PasswordProfile),
                    RelationTypeEnum.OneToMany,
                    "PasswordProfile",
                    "CredentialHosts",
                    true),
                new RelationInfo(
                    typeof(Notification),
                    typeof(CredentialObject),
                    RelationTypeEnum.OneToMany,
                    "CredentialObject",
                    "Notifications",
                    true),
                new RelationInfo(
                    typeof(AccessRow),
                    typeof(PermissionSet),
                    RelationTypeEnum.OneToMany,
                    "PermissionSet",
                    "AccessRows",
                    true),
                new RelationInfo(
                    typeof(Notification),
                    typeof(NotificationTrigger),
                    RelationTypeEnum.OneToMany,
                    "NotificationTrigger",
                    "Notifications",
                    true),
                new RelationInfo(
                    typeof(RequireComment),
                    typeof(CommentTrigger),
                    RelationTypeEnum.OneToMany,
                    "CommentTrigger",
                    "RequireComments",
                    true),
                new RelationInfo(
                    typeof(RequireComment),
                    typeof(CredentialObject),
                    RelationTypeEnum.OneToMany,
                    "CredentialObject",
                    "RequireComments",
                    true),
                new RelationInfo(
                    typeof(CredentialHost),
                    typeof(CredentialGroup),
                    RelationTypeEnum.OneToMany,
                    "OwnerCredentialGroup",
                    "AllowedCredentialHosts",
                    true),
                new RelationInfo(
                    typeof(NotifyAction),
                    typeof(CredentialObject),
                    RelationTypeEnum.OneToMany,
                    "CredentialObject",
                    "NotifyActions",
                    false),
                new RelationInfo(
                    typeof(NotifyAction),
                    typeof(Notification),
                    RelationTypeEnum.OneToMany,
                    "Notification",
                    "NotifyActions",
                    false),
                new RelationInfo(
                    typeof(CredentialAccessToken),
                    typeof(Credential),
                    RelationTypeEnum.OneToMany,
                    "Credential",
                    "CredentialAccessTokens",
                    false),
                new RelationInfo(
                    typeof(User),
                    typeof(CredentialAccessToken),
                    RelationTypeEnum.OneToMany,
                    "CredentialAccessToken",
                    "Users",
                    false),
                new RelationInfo(
                    typeof(UserPolicy),
                    typeof(ChallengePolicy),
                    RelationTypeEnum.OneToMany,
                    "ChallengePolicy",
                    "UserPolicies",
                    false),
                new RelationInfo(
                    typeof(Challenge),
                    typeof(ChallengePolicy),
                    RelationTypeEnum.OneToMany,
                    "ChallengePolicy",
                    "Challenges",
                    false),
                new RelationInfo(
                    typeof(ProxySessionRecord),
                    typeof(Credential),
                    RelationTypeEnum.OneToMany,
                    "Credential",
                    "ProxySessionRecords",
                    true),
                new RelationInfo(
                    typeof(ProxySessionRecord),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "User",
                    "ProxySessionRecords",
                    false),
                new RelationInfo(
                    typeof(Challenge),
                    typeof(Question),
                    RelationTypeEnum.OneToMany,
                    "Question",
                    "Challenges",
                    false),
                new RelationInfo(
                    typeof(ExpectedAnswer),
                    typeof(Question),
                    RelationTypeEnum.OneToMany,
                    "Question",
                    "ExpectedAnswers",
                    false),
                new RelationInfo(
                    typeof(ResetUser),
                    typeof(UserDirectory),
                    RelationTypeEnum.OneToMany,
                    "Directory",
                    "ResetUsers",
                    false),
                new RelationInfo(
                    typeof(ResetData),
                    typeof(ResetUser),
                    RelationTypeEnum.OneToMany,
                    "ResetUser",
                    "ResetDatas",
                    false),
                new RelationInfo(
                    typeof(ResetData),
                    typeof(User),
                    RelationTypeEnum.OneToMany,
                    "User",
                    "ResetDatas",
                    false),
                new RelationInfo(
                    typeof(ExpectedAnswer),
                    typeof(ResetData),
                    RelationTypeEnum.OneToMany,
                    "ResetData",
                    "ExpectedAnswers",
                    false),
                new RelationInfo(
                    typeof(AnswerMedia),
                    typeof(Question),
                    RelationTypeEnum.OneToMany,
                    "Question",
                    "AnswerMedias",
                    false),
                new RelationInfo(
                    typeof(ExpectedAnswer),
                    typeof(AnswerMedia),
                    RelationTypeEnum.OneToMany,
                    "AnswerMedia",
                    "ExpectedAnswers",
                    false),
                new RelationInfo(
                    typeof(UserOptions),
                    typeof(UserPolicy),
                    RelationTypeEnum.OneToMany,
                    "DefaultResetPolicy",
                    "ResetUserOptions",
                    false),
                new RelationInfo(
                    typeof(EmailDetails),
                    typeof(EmailSettings),
                    RelationTypeEnum.OneToMany,
                    "EmailSettings",
                    "EmailDetails",
                    true),
                new RelationInfo(
                    typeof(Role),
                    typeof(UserOptions),
                    RelationTypeEnum.OneToMany,
                    "UserOptions",
                    "InitialRoles",
                    false),
                new RelationInfo(
                    typeof(UserOptions),
                    typeof(UserPolicy),
                    RelationTypeEnum.OneToMany,
                    "DefaultPolicy",
                    "UserOptions",
                    false),
                new RelationInfo(
                    typeof(Role),
                    typeof(UserPolicy),
                    RelationTypeEnum.OneToMany,
                    "Policy",
                    "Roles",
                    false),
                new RelationInfo(
                    typeof(User),
                    typeof(UserPolicy),
                    RelationTypeEnum.OneToMany,
                    "DirectPolicy",
                    "Users",
                    false),
                new RelationInfo(
                    typeof(User),
                    typeof(UserDirectory),
                    RelationTypeEnum.OneToMany,
                    "Directory",
                    "Users",
                    false),
                new RelationInfo(
                    typeof(Role),
                    typeof(UserDirectory),
                    RelationTypeEnum.OneToMany,
                    "Directory",
                    "Roles",
                    false),
                new RelationInfo(
                    typeof(VirtualFile),
                    typeof(VirtualDirectory),
                    RelationTypeEnum.OneToMany,
                    "Directory",
                    "Files",
                    false),
                new RelationInfo(
                    typeof(VirtualFile),
                    typeof(VirtualFileData),
                    RelationTypeEnum.OneToMany,
                    "Data",
                    "VirtualFilves",
                    false),
                new RelationInfo(
                    typeof(VirtualDirectory),
                    typeof(VirtualDirectory),
                    RelationTypeEnum.OneToMany,
                    "Parent",
                    "Children",
                    false),
                new RelationInfo(
                    typeof(VirtualFileMetadata),
                    typeof(VirtualFile),
                    RelationTypeEnum.OneToMany,
                    "File",
                    "Metadata",
                    false),
                new RelationInfo(
                    typeof(ProcessorInstance),
                    typeof(TriggerInstance),
                    RelationTypeEnum.OneToMany,
                    "Trigger",
                    "Processors",
                    false),
                new RelationInfo(
                    typeof(TemplateContent),
                    typeof(Template),
                    RelationTypeEnum.OneToMany,
                    "Template",
                    "Parts",
                    false),
                new RelationInfo(
                    typeof(CredentialObject),
                    typeof(CredentialObject),
                    RelationTypeEnum.ManyToMany,
                    "Descendants",
                    "Ancestors",
                    true),
                new RelationInfo(
                    typeof(CredentialObject),
                    typeof(CredentialObject),
                    RelationTypeEnum.ManyToMany,
                    "VisibleDescendants",
                    "VisibleAncestors",
                    true),
                new RelationInfo(
                    typeof(Notification),
                    typeof(User),
                    RelationTypeEnum.ManyToMany,
                    "TriggeringUsers",
                    "TriggeredNotifications",
                    false),
                new RelationInfo(
                    typeof(Notification),
                    typeof(User),
                    RelationTypeEnum.ManyToMany,
                    "RecipientUsers",
                    "SubscribedNotifications",
                    false),
                new RelationInfo(
                    typeof(Notification),
                    typeof(Role),
                    RelationTypeEnum.ManyToMany,
                    "TriggeringRoles",
                    "TriggeredNotifications",
                    false),
                new RelationInfo(
                    typeof(Notification),
                    typeof(Role),
                    RelationTypeEnum.ManyToMany,
                    "RecipientRoles",
                    "SubscribedNotifications",
                    false),
                new RelationInfo(
                    typeof(Tag),
                    typeof(CredentialObject),
                    RelationTypeEnum.ManyToMany,
                    "CredentialObjects",
                    "Tags",
                    true),
                new RelationInfo(
                    typeof(RequireComment),
                    typeof(User),
                    RelationTypeEnum.ManyToMany,
                    "TriggeringUsers",
                    "TriggeredRequireComments",
                    false),
                new RelationInfo(
                    typeof(RequireComment),
                    typeof(Role),
                    RelationTypeEnum.ManyToMany,
                    "TriggeringRoles",
                    "TriggeredRequireComments",
                    false),
                new RelationInfo(
                    typeof(Role),
                    typeof(Role),
                    RelationTypeEnum.ManyToMany,
                    "ParentRoles",
                    "ChildRoles",
                    false),
                new RelationInfo(
                    typeof(User),
                    typeof(Role),
                    RelationTypeEnum.ManyToMany,
                    "DirectRoles",
                    "DirectUsers",
                    false),
                new RelationInfo(typeof(TaskActionConfiguration), typeof(TaskConfiguration), RelationTypeEnum.OneToMany, "Task", "Actions", false),
                new RelationInfo(typeof(TaskExecutionLock), typeof(TaskConfiguration), RelationTypeEnum.OneToMany, "Task", "Locks", false),
                new RelationInfo(typeof(TaskExecutionLog), typeof(TaskConfiguration), RelationTypeEnum.OneToMany, "Task", "ExecutionLogs", false)
            };
        }

        /// <summary>
        /// Calls GetTypes, GetAuditTables and GetConcreteTypeMap once each and passes their
        /// results, in that order, to the ModelInformation constructor. It then passes a
        /// RevisionEntityInformation for RevisionHistory and finally the result of
        /// GetAuditRelationInfo. Because every helper builds new arrays, each call of GetModelInfo
        /// yields a new ModelInformation over its own arrays.
        /// </summary>
        public static ModelInformation GetModelInfo()
        {
            // The first two arguments are both Type[], so exchanging GetTypes and GetAuditTables
            // would still compile and put the 33-class list first. RevisionHistory, named here
            // with the strings "RevisionNumber" and "RevisionDate", is in GetTypes and mapped from
            // IRevisionHistory, but not in GetAuditTables. Its one relation, to User, carries a
            // false flag.
            return new ModelInformation(
                GetTypes(),
                GetAuditTables(),
                GetConcreteTypeMap(),
                new RevisionEntityInformation(
                    typeof(RevisionHistory),
                    "RevisionNumber",
                    "RevisionDate"),
                GetAuditRelationInfo());
        }
    }
}
