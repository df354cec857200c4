/*
 * Defines the data-access contracts for the BelriZo business layer: an enum of IP filtering
 * outcomes, a writer interface that adds create, update and delete operations for each record type
 * on top of a reader interface and several library writer interfaces, and record interfaces for
 * scheduled tasks, user preferences and the database version. The task records form a small graph.
 * A task configuration exposes read-only observable lists of its actions, locks and execution
 * logs, and each of those child types points back to a configuration through a Task property or a
 * SetTask call. Each record interface re-declares Id, RecordCreatedAt, RecordModifiedAt and
 * RecordVersion with new, so code holding the BelriZo interface reaches one set of these members
 * rather than those it inherits from its bases. Being only interfaces, these types hold no state
 * and impose no call order themselves; implementations of the writer decide how changes are
 * applied.
 */
using BelriZo.Business.Data;
using MelveTec;
using System;
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Each member has an explicit integer value, so the numbers stay fixed even if members are
    /// reordered or inserted. Any code that stores or compares the integer form, such as 2 for
    /// Deny, relies on these exact values, and renumbering would change what existing integers
    /// mean.
    /// </summary>
    public enum IpFilteringAction
    {
        /// <summary>
        /// Allow is 0, which is also the default value of any C# enum, so an uninitialised
        /// IpFilteringAction field, or an integer zero cast to this enum, reads as Allow rather
        /// than Deny.
        /// </summary>
        Allow = 0,
        AllowAndBypass = 1,
        Deny = 2,
    }
}
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Specifies the interface/contract for writing information into the database
    /// </summary>
    [Pleasant.DependencyInjection.Injectable]
    public interface IBelriZoModelWriterBase : IBelriZoModelReaderBase, BeltaTor.Model.IIdentityModelWriterBase, Pleasant.VirtualFileSystem.IVirtualFileSystemModelWriterBase, Pleasant.Processing.Database.IProcessingModelWriterBase, Pleasant.Templating.ITemplatingModelWriterBase
    {
        /// <summary>
        /// Every record type gets the same four members: Create, Update and Delete overloaded on
        /// the entity's interface type, plus a DeleteXById method. The first three can share a name
        /// because C# picks the overload from the argument's compile-time type. A value whose
        /// static type implements two of these entity interfaces makes the call ambiguous, and it
        /// needs a cast to choose one.
        /// </summary>
        void Create(IAccessRow entity);
        void Update(IAccessRow entity);
        void Delete(IAccessRow entity);
        /// <summary>
        /// The by-id deletes all take a single Guid, so they cannot be told apart by parameter
        /// type, and each one carries its entity name in the method name instead. Adding an entity
        /// therefore means adding a new, uniquely named DeleteXById alongside its three overloads.
        /// </summary>
        void DeleteAccessRowById(System.Guid id);
        void Create(IAnswerMedia entity);
        void Update(IAnswerMedia entity);
        void Delete(IAnswerMedia entity);
        void DeleteAnswerMediaById(System.Guid id);
        void Create(IArchiveSettings entity);
        void Update(IArchiveSettings entity);
        void Delete(IArchiveSettings entity);
        void DeleteArchiveSettingsById(System.Guid id);
        void Create(IAssignedAuditEventType entity);
        void Update(IAssignedAuditEventType entity);
        void Delete(IAssignedAuditEventType entity);
        void DeleteAssignedAuditEventTypeById(System.Guid id);
        void Create(IAuditEvent entity);
        void Update(IAuditEvent entity);
        void Delete(IAuditEvent entity);
        void DeleteAuditEventById(System.Guid id);
        void Create(IAuditSession entity);
        void Update(IAuditSession entity);
        void Delete(IAuditSession entity);
        void DeleteAuditSessionById(System.Guid id);
        void Create(IChallenge entity);
        void Update(IChallenge entity);
        void Delete(IChallenge entity);
        void DeleteChallengeById(System.Guid id);
        void Create(IChallengePolicy entity);
        void Update(IChallengePolicy entity);
        void Delete(IChallengePolicy entity);
        void DeleteChallengePolicyById(System.Guid id);
        void Create(IClientConfig entity);
        void Update(IClientConfig entity);
        void Delete(IClientConfig entity);
        void DeleteClientConfigById(System.Guid id);
        void Create(ICommentTrigger entity);
        void Update(ICommentTrigger entity);
        void Delete(ICommentTrigger entity);
        void DeleteCommentTriggerById(System.Guid id);
        void Create(IConfigRule entity);
        void Update(IConfigRule entity);
        void Delete(IConfigRule entity);
        void DeleteConfigRuleById(System.Guid id);
        void Create(ICredential entity);
        void Update(ICredential entity);
        void Delete(ICredential entity);
        void DeleteCredentialById(System.Guid id);
        void Create(ICredentialAccessToken entity);
        void Update(ICredentialAccessToken entity);
        void Delete(ICredentialAccessToken entity);
        void DeleteCredentialAccessTokenById(System.Guid id);
        void Create(ICredentialGroup entity);
        void Update(ICredentialGroup entity);
        void Delete(ICredentialGroup entity);
        void DeleteCredentialGroupById(System.Guid id);
        void Create(ICredentialHost entity);
        void Update(ICredentialHost entity);
        void Delete(ICredentialHost entity);
        void DeleteCredentialHostById(System.Guid id);
        void Create(ICredentialObject entity);
        void Update(ICredentialObject entity);
        void Delete(ICredentialObject entity);
        void DeleteCredentialObjectById(System.Guid id);
        void Create(ICredentialObjectVisibility entity);
        void Update(ICredentialObjectVisibility entity);
        void Delete(ICredentialObjectVisibility entity);
        void DeleteCredentialObjectVisibilityById(System.Guid id);
        void Create(ICredObjAction entity);
        void Update(ICredObjAction entity);
        void Delete(ICredObjAction entity);
        void DeleteCredObjActionById(System.Guid id);
        void Create(ICustomField entity);
        void Update(ICustomField entity);
        void Delete(ICustomField entity);
        void DeleteCustomFieldById(System.Guid id);
        void Create(IEmailDetails entity);
        void Update(IEmailDetails entity);
        void Delete(IEmailDetails entity);
        void DeleteEmailDetailsById(System.Guid id);
        void Create(IEmailSettings entity);
        void Update(IEmailSettings entity);
        void Delete(IEmailSettings entity);
        void DeleteEmailSettingsById(System.Guid id);
        void Create(IErrorLog entity);
        void Update(IErrorLog entity);
        void Delete(IErrorLog entity);
        void DeleteErrorLogById(System.Guid id);
        void Create(IExpectedAnswer entity);
        void Update(IExpectedAnswer entity);
        void Delete(IExpectedAnswer entity);
        void DeleteExpectedAnswerById(System.Guid id);
        void Create(IFileAttachment entity);
        void Update(IFileAttachment entity);
        void Delete(IFileAttachment entity);
        void DeleteFileAttachmentById(System.Guid id);
        void Create(IFileAttachmentData entity);
        void Update(IFileAttachmentData entity);
        void Delete(IFileAttachmentData entity);
        void DeleteFileAttachmentDataById(System.Guid id);
        void Create(IInstall entity);
        void Update(IInstall entity);
        void Delete(IInstall entity);
        void DeleteInstallById(System.Guid id);
        void Create(IIpFilteringPolicy entity);
        void Update(IIpFilteringPolicy entity);
        void Delete(IIpFilteringPolicy entity);
        void DeleteIpFilteringPolicyById(System.Guid id);
        void Create(ILoggingFilter entity);
        void Update(ILoggingFilter entity);
        void Delete(ILoggingFilter entity);
        void DeleteLoggingFilterById(System.Guid id);
        void Create(INotification entity);
        void Update(INotification entity);
        void Delete(INotification entity);
        void DeleteNotificationById(System.Guid id);
        void Create(INotificationTrigger entity);
        void Update(INotificationTrigger entity);
        void Delete(INotificationTrigger entity);
        void DeleteNotificationTriggerById(System.Guid id);
        void Create(INotifyAction entity);
        void Update(INotifyAction entity);
        void Delete(INotifyAction entity);
        void DeleteNotifyActionById(System.Guid id);
        void Create(IPasswordProfile entity);
        void Update(IPasswordProfile entity);
        void Delete(IPasswordProfile entity);
        void DeletePasswordProfileById(System.Guid id);
        void Create(IPermissionSet entity);
        void Update(IPermissionSet entity);
        void Delete(IPermissionSet entity);
        void DeletePermissionSetById(System.Guid id);
        void Create(IProxyData entity);
        void Update(IProxyData entity);
        void Delete(IProxyData entity);
        void DeleteProxyDataById(System.Guid id);
        void Create(IProxyPostUrl entity);
        void Update(IProxyPostUrl entity);
        void Delete(IProxyPostUrl entity);
        void DeleteProxyPostUrlById(System.Guid id);
        void Create(IProxyRedirectUrl entity);
        void Update(IProxyRedirectUrl entity);
        void Delete(IProxyRedirectUrl entity);
        void DeleteProxyRedirectUrlById(System.Guid id);
        void Create(IProxyRootCertificate entity);
        void Update(IProxyRootCertificate entity);
        void Delete(IProxyRootCertificate entity);
        void DeleteProxyRootCertificateById(System.Guid id);
        void Create(IProxySessionRecord entity);
        void Update(IProxySessionRecord entity);
        void Delete(IProxySessionRecord entity);
        void DeleteProxySessionRecordById(System.Guid id);
        void Create(IQuestion entity);
        void Update(IQuestion entity);
        void Delete(IQuestion entity);
        void DeleteQuestionById(System.Guid id);
        void Create(IRdpTargetThumbprint entity);
        void Update(IRdpTargetThumbprint entity);
        void Delete(IRdpTargetThumbprint entity);
        void DeleteRdpTargetThumbprintById(System.Guid id);
        void Create(IRequireComment entity);
        void Update(IRequireComment entity);
        void Delete(IRequireComment entity);
        void DeleteRequireCommentById(System.Guid id);
        void Create(IResetData entity);
        void Update(IResetData entity);
        void Delete(IResetData entity);
        void DeleteResetDataById(System.Guid id);
        void Create(IResetUser entity);
        void Update(IResetUser entity);
        void Delete(IResetUser entity);
        void DeleteResetUserById(System.Guid id);
        void Create(ISetting entity);
        void Update(ISetting entity);
        void Delete(ISetting entity);
        void DeleteSettingById(System.Guid id);
        void Create(ISmtpConfig entity);
        void Update(ISmtpConfig entity);
        void Delete(ISmtpConfig entity);
        void DeleteSmtpConfigById(System.Guid id);
        void Create(ISshServerKeyHash entity);
        void Update(ISshServerKeyHash entity);
        void Delete(ISshServerKeyHash entity);
        void DeleteSshServerKeyHashById(System.Guid id);
        void Create(ISysLog entity);
        void Update(ISysLog entity);
        void Delete(ISysLog entity);
        void DeleteSysLogById(System.Guid id);
        void Create(ITag entity);
        void Update(ITag entity);
        void Delete(ITag entity);
        void DeleteTagById(System.Guid id);
        void Create(IUserPreferences entity);
        void Update(IUserPreferences entity);
        void Delete(IUserPreferences entity);
        void DeleteUserPreferencesById(System.Guid id);
        void Create(IVersionNumber entity);
        void Update(IVersionNumber entity);
        void Delete(IVersionNumber entity);
        void DeleteVersionNumberById(System.Guid id);
        /// <summary>
        /// The type is fully qualified so this overload stays bound to the BelriZo.Business.Data
        /// interface whatever other namespaces are imported, since this interface also inherits
        /// identity writer members.
        /// </summary>
        void Create(BelriZo.Business.Data.IUser entity);
        /// <summary>
        /// Update and Delete repeat the fully qualified type used by Create above, so all three
        /// members of this group bind to the same IUser.
        /// </summary>
        void Update(BelriZo.Business.Data.IUser entity);
        void Delete(BelriZo.Business.Data.IUser entity);
        void DeleteUserById(System.Guid id);
        void Create(BelriZo.Business.Data.IRole entity);
        void Update(BelriZo.Business.Data.IRole entity);
        void Delete(BelriZo.Business.Data.IRole entity);
        void DeleteRoleById(System.Guid id);
        void Create(BelriZo.Business.Data.IUserPolicy entity);
        void Update(BelriZo.Business.Data.IUserPolicy entity);
        void Delete(BelriZo.Business.Data.IUserPolicy entity);
        void DeleteUserPolicyById(System.Guid id);
        /// <summary>
        /// IUserOptions is left unqualified, unlike the IUser, IRole, IUserPolicy and
        /// IUserDirectory overloads around it. It binds first to a type of that name in
        /// BelriZo.Business.Data, because C# searches the enclosing namespace before the file's
        /// using directives.
        /// </summary>
        void Create(IUserOptions entity);
        void Update(IUserOptions entity);
        void Delete(IUserOptions entity);
        void DeleteUserOptionsById(System.Guid id);
        void Create(BelriZo.Business.Data.IUserDirectory entity);
        void Update(BelriZo.Business.Data.IUserDirectory entity);
        void Delete(BelriZo.Business.Data.IUserDirectory entity);
        void DeleteUserDirectoryById(System.Guid id);
        /// <summary>
        /// These overloads take the virtual file system library's own interfaces, fully qualified,
        /// so callers pass library objects straight in without a BelriZo record type wrapping them.
        /// </summary>
        void Create(Pleasant.VirtualFileSystem.IVirtualDirectory entity);
        void Update(Pleasant.VirtualFileSystem.IVirtualDirectory entity);
        void Delete(Pleasant.VirtualFileSystem.IVirtualDirectory entity);
        /// <summary>
        /// Like every by-id delete here, this one differs from its neighbours only by name. A
        /// Guid-only method with the same name in one of the inherited writer interfaces would be
        /// hidden by this declaration rather than overloaded.
        /// </summary>
        void DeleteVirtualDirectoryById(System.Guid id);
        void Create(Pleasant.VirtualFileSystem.IVirtualFile entity);
        void Update(Pleasant.VirtualFileSystem.IVirtualFile entity);
        void Delete(Pleasant.VirtualFileSystem.IVirtualFile entity);
        void DeleteVirtualFileById(System.Guid id);
        void Create(Pleasant.VirtualFileSystem.IVirtualFileData entity);
        void Update(Pleasant.VirtualFileSystem.IVirtualFileData entity);
        void Delete(Pleasant.VirtualFileSystem.IVirtualFileData entity);
        void DeleteVirtualFileDataById(System.Guid id);
        void Create(Pleasant.VirtualFileSystem.IVirtualFileMetadata entity);
        void Update(Pleasant.VirtualFileSystem.IVirtualFileMetadata entity);
        void Delete(Pleasant.VirtualFileSystem.IVirtualFileMetadata entity);
        void DeleteVirtualFileMetadataById(System.Guid id);
        /// <summary>
        /// Written unqualified, ITaskActionConfiguration resolves to the BelriZo.Business.Data
        /// record declared below, which extends the processing library's interface of the same
        /// name. The same holds for the three task types that follow, so callers must pass the
        /// BelriZo record rather than a bare library object.
        /// </summary>
        void Create(ITaskActionConfiguration entity);
        void Update(ITaskActionConfiguration entity);
        void Delete(ITaskActionConfiguration entity);
        void DeleteTaskActionConfigurationById(System.Guid id);
        void Create(ITaskConfiguration entity);
        void Update(ITaskConfiguration entity);
        void Delete(ITaskConfiguration entity);
        void DeleteTaskConfigurationById(System.Guid id);
        void Create(ITaskExecutionLock entity);
        void Update(ITaskExecutionLock entity);
        void Delete(ITaskExecutionLock entity);
        void DeleteTaskExecutionLockById(System.Guid id);
        void Create(ITaskExecutionLog entity);
        void Update(ITaskExecutionLog entity);
        void Delete(ITaskExecutionLog entity);
        void DeleteTaskExecutionLogById(System.Guid id);
        /// <summary>
        /// These overloads take the templating library's interfaces directly rather than a BelriZo
        /// wrapper. Both of their DeleteById names must stay distinct from the others above.
        /// </summary>
        void Create(Pleasant.Templating.ITemplate entity);
        void Update(Pleasant.Templating.ITemplate entity);
        void Delete(Pleasant.Templating.ITemplate entity);
        /// <summary>
        /// DeleteTemplateById and DeleteTemplateContentById both take only a Guid, so the id alone
        /// does not say which kind of record it names. The caller has to choose the matching
        /// method.
        /// </summary>
        void DeleteTemplateById(System.Guid id);
        void Create(Pleasant.Templating.ITemplateContent entity);
        void Update(Pleasant.Templating.ITemplateContent entity);
        void Delete(Pleasant.Templating.ITemplateContent entity);
        void DeleteTemplateContentById(System.Guid id);
    }
}
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Adds BelriZo's record base to the processing library's task action interface. Parameters are
    /// held as one serialized string alongside two type names kept as plain strings, so this record
    /// carries no typed parameter object of its own.
    /// </summary>
    public interface ITaskActionConfiguration : IModellerRecordBase, Pleasant.Processing.Database.ITaskActionConfiguration
    {
        string ParametersSerialized { get; set; }
        string ProcessorTypeName { get; set; }
        string ProcessorParameterTypeName { get; set; }
        /// <summary>
        /// Id is a non-nullable Guid whose default is Guid.Empty, while both timestamps are
        /// nullable. A record can therefore exist before either timestamp has been set.
        /// </summary>
        new System.Guid Id { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordCreatedAt { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
        /// <summary>
        /// The parent configuration can be assigned directly through Task, or through SetTask,
        /// which also takes a SetOptions argument. The opposite side of this link is the Actions
        /// list on ITaskConfiguration.
        /// </summary>
        ITaskConfiguration Task { get; set; }
        void SetTask(ITaskConfiguration value, SelviTia.Support.SetOptions options);
    }
}
namespace BelriZo.Business.Data
{
    public interface ITaskConfiguration : IModellerRecordBase, Pleasant.Processing.Database.ITaskConfiguration
    {
        string CronExpression { get; set; }
        /// <summary>
        /// Enabled is a non-nullable bool whose C# default is false. A configuration is therefore
        /// off unless something sets it to true.
        /// </summary>
        bool Enabled { get; set; }
        string Name { get; set; }
        Pleasant.Processing.Model.AutomatedTaskTriggerMode TriggerMode { get; set; }
        string TriggerTypeName { get; set; }
        /// <summary>
        /// The three lists expose getters only, so callers change a task's children by adding to or
        /// removing from the returned observable list rather than by assigning a new list. The
        /// child records each point back through their own Task member.
        /// </summary>
        SelviTia.Support.Wpf.IObservableList<ITaskActionConfiguration> Actions { get; }
        SelviTia.Support.Wpf.IObservableList<ITaskExecutionLock> Locks { get; }
        SelviTia.Support.Wpf.IObservableList<ITaskExecutionLog> ExecutionLogs { get; }
        new System.Guid Id { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordCreatedAt { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
    }
}
namespace BelriZo.Business.Data
{
    public interface ITaskExecutionLock : IModellerRecordBase, Pleasant.Processing.Database.ITaskExecutionLock
    {
        /// <summary>
        /// A lock record holds only its link to a task plus the shared record members. Whatever it
        /// signifies comes from which task it points at and whether the record exists.
        /// </summary>
        ITaskConfiguration Task { get; set; }
        void SetTask(ITaskConfiguration value, SelviTia.Support.SetOptions options);
        new System.Guid Id { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordCreatedAt { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
    }
}
namespace BelriZo.Business.Data
{
    public interface ITaskExecutionLog : IModellerRecordBase, Pleasant.Processing.Database.ITaskExecutionLog
    {
        /// <summary>
        /// CompleteDate is nullable while StartDate is not, so a log can hold a start time with no
        /// completion time.
        /// </summary>
        System.Nullable<System.DateTimeOffset> CompleteDate { get; set; }
        /// <summary>
        /// Log entries are kept as a single serialized string rather than as child records.
        /// HasError is a separate flag, so it can be read without deserializing the entries.
        /// </summary>
        string EntriesSerialized { get; set; }
        bool HasError { get; set; }
        System.DateTimeOffset StartDate { get; set; }
        ITaskConfiguration Task { get; set; }
        void SetTask(ITaskConfiguration value, SelviTia.Support.SetOptions options);
        new System.Guid Id { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordCreatedAt { get; set; }
        new System.Nullable<System.DateTimeOffset> RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
    }
}
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Represents stored user preferences for the BelriZo user interface.
    /// </summary>
    public interface IUserPreferences : IModellerRecordBase
    {
        /// <summary>
        /// Gets or sets the preferred language for the user.
        /// </summary>
        string Language { get; set; }
        /// <summary>
        /// Gets or sets the preferred starting folder for the user.
        /// </summary>
        System.Nullable<StartingFolderOptions> StartingFolder { get; set; }
        /// <summary>
        /// Gets the credential objects that are marked as favourite by the user.
        /// </summary>
        SelviTia.Support.Wpf.IObservableList<ICredentialObject> Favourites { get; }
        /// <summary>
        /// Gets or sets the unique identifier for the record.
        /// </summary>
        new System.Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the date and time the record was created.
        /// </summary>
        new System.Nullable<System.DateTimeOffset> RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the date and time the record was last modified.
        /// </summary>
        new System.Nullable<System.DateTimeOffset> RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the record version number.
        /// </summary>
        new int RecordVersion { get; set; }
    }
}
namespace BelriZo.Business.Data
{
    /// <summary>
    /// Represents the BelriZo application database version number.
    /// </summary>
    public interface IVersionNumber : IModellerRecordBase
    {
        /// <summary>
        /// Gets or sets the current version number for BelriZo.
        /// </summary>
        string VersionNumber { get; set; }
        /// <summary>
        /// Gets or sets the unique identifier for the record.
        /// </summary>
        new System.Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the date and time the record was created.
        /// </summary>
        new System.Nullable<System.DateTimeOffset> RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the date and time the record was last modified.
        /// </summary>
        new System.Nullable<System.DateTimeOffset> RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the record version number.
        /// </summary>
        new int RecordVersion { get; set; }
    }
}
