/*
 * Declares one combined data-access contract that adds a block of twelve members for each of 65
 * record interfaces, on top of the reader and writer bases it extends. Within a block the method
 * names are shared with every other record type, and only the parameter type tells them apart, so
 * each call binds at compile time to the block that matches the static type of its argument. The
 * two kinds of member that take no record, the Guid-based delete and the table lock, carry the
 * record's name in the method name instead. No member here has a body, so everything that
 * flushing, merging and locking actually do comes from the implementing class.
 */
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
    using System;
    using global::MelveTec;
    using global::Pleasant.DependencyInjection;
    using global::BeltaTor.Model;
    using global::Pleasant.Processing.Database;
    using global::Pleasant.Templating;
    using global::Pleasant.VirtualFileSystem;

    /// <summary>
    /// The interface gathers the reader and writer contracts of the belrizo, identity, virtual
    /// file system, processing and templating models. One injected object can therefore read and
    /// write every record type listed below. It also extends IDisposable, so whoever obtains a
    /// writer owns it and must dispose it when finished. The cardinality given in the attribute is
    /// part of how the container registers this contract; change it only together with the code
    /// that resolves writers.
    /// </summary>
    [Injectable(InjectableCardinality.Multiple)]
    public interface IBelriZoModelWriter : IWriter, IWriterBase, IReader, IReaderBase, IDisposable,
        IBelriZoModelWriterBase, IBelriZoModelReaderBase,
        IIdentityModelReaderBase, IVirtualFileSystemModelReaderBase, IProcessingModelReaderBase, ITemplatingModelReaderBase,
        IIdentityModelWriterBase, IVirtualFileSystemModelWriterBase, IProcessingModelWriterBase, ITemplatingModelWriterBase,
        IBelriZoModelReader,
        IIdentityModelReader, IVirtualFileSystemModelReader, IProcessingModelReader, ITemplatingModelReader,
        IIdentityModelWriter, IVirtualFileSystemModelWriter, IProcessingModelWriter, ITemplatingModelWriter
    {
        /// <summary>
        /// In every block, Create takes the Guid from the caller. It shares its name with 64 other
        /// overloads, and C# chooses among them by the static type of the first argument. An
        /// argument typed as a class that implements two of these record interfaces therefore makes
        /// the call ambiguous until it is cast to one of them.
        /// </summary>
        void Create(IAccessRow entity, Guid id);
        /// <summary>
        /// CreateAndFlush comes in two overloads with the same first parameter, so the argument
        /// count alone decides which one binds. This form takes no id, which means any id the
        /// record ends up with is settled by the implementation, not by the caller.
        /// </summary>
        void CreateAndFlush(IAccessRow entity);
        void CreateAndFlush(IAccessRow entity, Guid id);
        void UpdateAndFlush(IAccessRow entity);
        void Save(IAccessRow entity);
        void SaveAndFlush(IAccessRow entity);
        /// <summary>
        /// Unlike Save, Merge returns a value typed as the record interface. A caller that keeps
        /// working with the record after the call should use the returned reference, since the
        /// signature does not promise that it is the object that was passed in.
        /// </summary>
        IAccessRow Merge(IAccessRow entity);
        IAccessRow MergeAndFlush(IAccessRow entity);
        void DeleteAndFlush(IAccessRow entity);
        /// <summary>
        /// The record name is part of this method's name because a plain DeleteByIdAndFlush(Guid)
        /// declared once per block would give 65 members with identical signatures, which C#
        /// rejects. The Guid carries no record type, so passing an id that belongs to another
        /// record type still compiles.
        /// </summary>
        void DeleteAccessRowByIdAndFlush(Guid id);
        /// <summary>
        /// The table locks take no record either, so they also embed the record name. The overload
        /// that takes a TableLockLevel lets the caller pick the level, while this parameterless one
        /// states no level in its signature and leaves that choice to the implementation.
        /// </summary>
        void LockAccessRowTable();
        void LockAccessRowTable(TableLockLevel lockLevel);
        /// <summary>
        /// A literal null passed to Save, Merge or DeleteAndFlush does not compile, because null
        /// converts equally well to all 65 record interfaces and the call is ambiguous. A null held
        /// in a variable typed IAnswerMedia binds to this block without complaint, and what happens
        /// next is up to the implementation.
        /// </summary>
        void Create(IAnswerMedia entity, Guid id);
        void CreateAndFlush(IAnswerMedia entity);
        void CreateAndFlush(IAnswerMedia entity, Guid id);
        void UpdateAndFlush(IAnswerMedia entity);
        void Save(IAnswerMedia entity);
        void SaveAndFlush(IAnswerMedia entity);
        IAnswerMedia Merge(IAnswerMedia entity);
        IAnswerMedia MergeAndFlush(IAnswerMedia entity);
        void DeleteAndFlush(IAnswerMedia entity);
        void DeleteAnswerMediaByIdAndFlush(Guid id);
        void LockAnswerMediaTable();
        void LockAnswerMediaTable(TableLockLevel lockLevel);
        /// <summary>
        /// Adding or removing a block changes the contract for every class that implements
        /// IBelriZoModelWriter. None of these declarations has a default body, so such a class must
        /// supply all twelve members of a new block or it stops compiling.
        /// </summary>
        void Create(IArchiveSettings entity, Guid id);
        void CreateAndFlush(IArchiveSettings entity);
        void CreateAndFlush(IArchiveSettings entity, Guid id);
        void UpdateAndFlush(IArchiveSettings entity);
        void Save(IArchiveSettings entity);
        void SaveAndFlush(IArchiveSettings entity);
        IArchiveSettings Merge(IArchiveSettings entity);
        IArchiveSettings MergeAndFlush(IArchiveSettings entity);
        void DeleteAndFlush(IArchiveSettings entity);
        void DeleteArchiveSettingsByIdAndFlush(Guid id);
        void LockArchiveSettingsTable();
        void LockArchiveSettingsTable(TableLockLevel lockLevel);
        /// <summary>
        /// If this record interface is renamed, the nine members that take it as a parameter keep
        /// their method names. The by-id delete and both table-lock overloads spell out the old
        /// name, so they need renaming by hand to keep the pattern.
        /// </summary>
        void Create(IAssignedAuditEventType entity, Guid id);
        void CreateAndFlush(IAssignedAuditEventType entity);
        void CreateAndFlush(IAssignedAuditEventType entity, Guid id);
        void UpdateAndFlush(IAssignedAuditEventType entity);
        void Save(IAssignedAuditEventType entity);
        void SaveAndFlush(IAssignedAuditEventType entity);
        IAssignedAuditEventType Merge(IAssignedAuditEventType entity);
        IAssignedAuditEventType MergeAndFlush(IAssignedAuditEventType entity);
        void DeleteAndFlush(IAssignedAuditEventType entity);
        void DeleteAssignedAuditEventTypeByIdAndFlush(Guid id);
        void LockAssignedAuditEventTypeTable();
        void LockAssignedAuditEventTypeTable(TableLockLevel lockLevel);
        /// <summary>
        /// Overloads bind by the static type of the argument, chosen at compile time. A record held
        /// in a variable of some broader type is therefore not sent to this block because of its
        /// runtime type; the caller must cast it to IAuditEvent first.
        /// </summary>
        void Create(IAuditEvent entity, Guid id);
        void CreateAndFlush(IAuditEvent entity);
        void CreateAndFlush(IAuditEvent entity, Guid id);
        void UpdateAndFlush(IAuditEvent entity);
        void Save(IAuditEvent entity);
        void SaveAndFlush(IAuditEvent entity);
        IAuditEvent Merge(IAuditEvent entity);
        IAuditEvent MergeAndFlush(IAuditEvent entity);
        void DeleteAndFlush(IAuditEvent entity);
        void DeleteAuditEventByIdAndFlush(Guid id);
        void LockAuditEventTable();
        void LockAuditEventTable(TableLockLevel lockLevel);
        /// <summary>
        /// A generic method with a type parameter T can call Save(T) or Merge(T) only if T is
        /// constrained to a record interface such as IAuditSession. Overload resolution happens
        /// when the generic method is compiled, not once per type argument.
        /// </summary>
        void Create(IAuditSession entity, Guid id);
        void CreateAndFlush(IAuditSession entity);
        void CreateAndFlush(IAuditSession entity, Guid id);
        void UpdateAndFlush(IAuditSession entity);
        void Save(IAuditSession entity);
        void SaveAndFlush(IAuditSession entity);
        IAuditSession Merge(IAuditSession entity);
        IAuditSession MergeAndFlush(IAuditSession entity);
        void DeleteAndFlush(IAuditSession entity);
        /// <summary>
        /// This delete needs only the Guid, so the caller does not have to hold the IAuditSession
        /// object to reach it.
        /// </summary>
        void DeleteAuditSessionByIdAndFlush(Guid id);
        void LockAuditSessionTable();
        void LockAuditSessionTable(TableLockLevel lockLevel);
        /// <summary>
        /// IChallenge and IChallengePolicy are separate parameter types. If one class implemented
        /// both, Save on a variable of that class type would be ambiguous between this block and
        /// the next, and a cast to IChallenge would select this block.
        /// </summary>
        void Create(IChallenge entity, Guid id);
        void CreateAndFlush(IChallenge entity);
        void CreateAndFlush(IChallenge entity, Guid id);
        void UpdateAndFlush(IChallenge entity);
        void Save(IChallenge entity);
        void SaveAndFlush(IChallenge entity);
        IChallenge Merge(IChallenge entity);
        IChallenge MergeAndFlush(IChallenge entity);
        void DeleteAndFlush(IChallenge entity);
        void DeleteChallengeByIdAndFlush(Guid id);
        void LockChallengeTable();
        void LockChallengeTable(TableLockLevel lockLevel);
        /// <summary>
        /// The AndFlush members have exactly the same parameter lists as their plain counterparts,
        /// so switching a call from Merge to MergeAndFlush, or from Save to SaveAndFlush, compiles
        /// without any warning. Whatever difference in effect the two have lives only in the
        /// implementation.
        /// </summary>
        void Create(IChallengePolicy entity, Guid id);
        void CreateAndFlush(IChallengePolicy entity);
        void CreateAndFlush(IChallengePolicy entity, Guid id);
        void UpdateAndFlush(IChallengePolicy entity);
        void Save(IChallengePolicy entity);
        void SaveAndFlush(IChallengePolicy entity);
        IChallengePolicy Merge(IChallengePolicy entity);
        IChallengePolicy MergeAndFlush(IChallengePolicy entity);
        void DeleteAndFlush(IChallengePolicy entity);
        void DeleteChallengePolicyByIdAndFlush(Guid id);
        void LockChallengePolicyTable();
        void LockChallengePolicyTable(TableLockLevel lockLevel);
        /// <summary>
        /// Worked example: this interface declares 65 Save overloads, one per block. For
        /// Save(config) with config typed IClientConfig, the compiler discards the other 64 because
        /// IClientConfig does not convert to their parameter types, unless IClientConfig extends
        /// one of those interfaces.
        /// </summary>
        void Create(IClientConfig entity, Guid id);
        void CreateAndFlush(IClientConfig entity);
        void CreateAndFlush(IClientConfig entity, Guid id);
        void UpdateAndFlush(IClientConfig entity);
        void Save(IClientConfig entity);
        void SaveAndFlush(IClientConfig entity);
        IClientConfig Merge(IClientConfig entity);
        IClientConfig MergeAndFlush(IClientConfig entity);
        void DeleteAndFlush(IClientConfig entity);
        void DeleteClientConfigByIdAndFlush(Guid id);
        void LockClientConfigTable();
        void LockClientConfigTable(TableLockLevel lockLevel);
        /// <summary>
        /// DeleteAndFlush(ICommentTrigger) needs the record object, while
        /// DeleteCommentTriggerByIdAndFlush needs only its Guid. Which one to call depends on what
        /// the caller holds at that point.
        /// </summary>
        void Create(ICommentTrigger entity, Guid id);
        void CreateAndFlush(ICommentTrigger entity);
        void CreateAndFlush(ICommentTrigger entity, Guid id);
        void UpdateAndFlush(ICommentTrigger entity);
        void Save(ICommentTrigger entity);
        void SaveAndFlush(ICommentTrigger entity);
        ICommentTrigger Merge(ICommentTrigger entity);
        ICommentTrigger MergeAndFlush(ICommentTrigger entity);
        void DeleteAndFlush(ICommentTrigger entity);
        void DeleteCommentTriggerByIdAndFlush(Guid id);
        void LockCommentTriggerTable();
        void LockCommentTriggerTable(TableLockLevel lockLevel);
        /// <summary>
        /// The two LockConfigRuleTable overloads differ only in the TableLockLevel argument. Both
        /// return void, so this contract gives the caller no handle for releasing the lock; how
        /// long it lasts is not stated here.
        /// </summary>
        void Create(IConfigRule entity, Guid id);
        void CreateAndFlush(IConfigRule entity);
        void CreateAndFlush(IConfigRule entity, Guid id);
        void UpdateAndFlush(IConfigRule entity);
        void Save(IConfigRule entity);
        void SaveAndFlush(IConfigRule entity);
        /// <summary>
        /// Merge has the same shape here as in every block: it takes the record and returns it
        /// typed as IConfigRule.
        /// </summary>
        IConfigRule Merge(IConfigRule entity);
        IConfigRule MergeAndFlush(IConfigRule entity);
        void DeleteAndFlush(IConfigRule entity);
        void DeleteConfigRuleByIdAndFlush(Guid id);
        void LockConfigRuleTable();
        void LockConfigRuleTable(TableLockLevel lockLevel);
        /// <summary>
        /// Five record interfaces in a row begin with ICredential. Nothing in these signatures
        /// relates them to each other, so a variable of one type binds to another type's block only
        /// if its interface actually extends that other interface.
        /// </summary>
        void Create(ICredential entity, Guid id);
        void CreateAndFlush(ICredential entity);
        void CreateAndFlush(ICredential entity, Guid id);
        void UpdateAndFlush(ICredential entity);
        void Save(ICredential entity);
        void SaveAndFlush(ICredential entity);
        ICredential Merge(ICredential entity);
        ICredential MergeAndFlush(ICredential entity);
        void DeleteAndFlush(ICredential entity);
        void DeleteCredentialByIdAndFlush(Guid id);
        void LockCredentialTable();
        void LockCredentialTable(TableLockLevel lockLevel);
        /// <summary>
        /// Create and CreateAndFlush with a Guid take identical arguments, so only the method name
        /// marks which one is meant. Before switching between them at a call site, check what each
        /// one does in the implementation.
        /// </summary>
        void Create(ICredentialAccessToken entity, Guid id);
        void CreateAndFlush(ICredentialAccessToken entity);
        void CreateAndFlush(ICredentialAccessToken entity, Guid id);
        void UpdateAndFlush(ICredentialAccessToken entity);
        void Save(ICredentialAccessToken entity);
        void SaveAndFlush(ICredentialAccessToken entity);
        ICredentialAccessToken Merge(ICredentialAccessToken entity);
        ICredentialAccessToken MergeAndFlush(ICredentialAccessToken entity);
        void DeleteAndFlush(ICredentialAccessToken entity);
        void DeleteCredentialAccessTokenByIdAndFlush(Guid id);
        void LockCredentialAccessTokenTable();
        void LockCredentialAccessTokenTable(TableLockLevel lockLevel);
        /// <summary>
        /// MergeAndFlush returns ICredentialGroup, so its result can be assigned or chained. Code
        /// that ignores the result and keeps using its own argument depends on the implementation,
        /// not on this contract, for the two to be the same object.
        /// </summary>
        void Create(ICredentialGroup entity, Guid id);
        void CreateAndFlush(ICredentialGroup entity);
        void CreateAndFlush(ICredentialGroup entity, Guid id);
        void UpdateAndFlush(ICredentialGroup entity);
        void Save(ICredentialGroup entity);
        void SaveAndFlush(ICredentialGroup entity);
        ICredentialGroup Merge(ICredentialGroup entity);
        ICredentialGroup MergeAndFlush(ICredentialGroup entity);
        void DeleteAndFlush(ICredentialGroup entity);
        void DeleteCredentialGroupByIdAndFlush(Guid id);
        void LockCredentialGroupTable();
        void LockCredentialGroupTable(TableLockLevel lockLevel);
        /// <summary>
        /// Apart from the two merges, every member of this block returns void, so these signatures
        /// give the caller no success flag to check. Any failure reporting is left to the
        /// implementation.
        /// </summary>
        void Create(ICredentialHost entity, Guid id);
        void CreateAndFlush(ICredentialHost entity);
        void CreateAndFlush(ICredentialHost entity, Guid id);
        void UpdateAndFlush(ICredentialHost entity);
        void Save(ICredentialHost entity);
        void SaveAndFlush(ICredentialHost entity);
        ICredentialHost Merge(ICredentialHost entity);
        ICredentialHost MergeAndFlush(ICredentialHost entity);
        void DeleteAndFlush(ICredentialHost entity);
        void DeleteCredentialHostByIdAndFlush(Guid id);
        void LockCredentialHostTable();
        void LockCredentialHostTable(TableLockLevel lockLevel);
        /// <summary>
        /// If ICredentialObject extends ICredential, or the other way round, a call that passes the
        /// more derived type picks that type's block, because C# ranks the more specific parameter
        /// type higher. Code that wants the other block has to cast.
        /// </summary>
        void Create(ICredentialObject entity, Guid id);
        void CreateAndFlush(ICredentialObject entity);
        void CreateAndFlush(ICredentialObject entity, Guid id);
        void UpdateAndFlush(ICredentialObject entity);
        void Save(ICredentialObject entity);
        void SaveAndFlush(ICredentialObject entity);
        ICredentialObject Merge(ICredentialObject entity);
        ICredentialObject MergeAndFlush(ICredentialObject entity);
        void DeleteAndFlush(ICredentialObject entity);
        void DeleteCredentialObjectByIdAndFlush(Guid id);
        void LockCredentialObjectTable();
        void LockCredentialObjectTable(TableLockLevel lockLevel);
        /// <summary>
        /// None of the 65 DeleteAndFlush overloads declared here takes a Guid, so an id passed to
        /// DeleteAndFlush does not compile. In this block the Guid route exists only under the name
        /// DeleteCredentialObjectVisibilityByIdAndFlush.
        /// </summary>
        void Create(ICredentialObjectVisibility entity, Guid id);
        void CreateAndFlush(ICredentialObjectVisibility entity);
        void CreateAndFlush(ICredentialObjectVisibility entity, Guid id);
        void UpdateAndFlush(ICredentialObjectVisibility entity);
        void Save(ICredentialObjectVisibility entity);
        void SaveAndFlush(ICredentialObjectVisibility entity);
        ICredentialObjectVisibility Merge(ICredentialObjectVisibility entity);
        ICredentialObjectVisibility MergeAndFlush(ICredentialObjectVisibility entity);
        void DeleteAndFlush(ICredentialObjectVisibility entity);
        void DeleteCredentialObjectVisibilityByIdAndFlush(Guid id);
        void LockCredentialObjectVisibilityTable();
        void LockCredentialObjectVisibilityTable(TableLockLevel lockLevel);
        void Create(ICredObjAction entity, Guid id);
        void CreateAndFlush(ICredObjAction entity);
        void CreateAndFlush(ICredObjAction entity, Guid id);
        void UpdateAndFlush(ICredObjAction entity);
        void Save(ICredObjAction entity);
        void SaveAndFlush(ICredObjAction entity);
        ICredObjAction Merge(ICredObjAction entity);
        ICredObjAction MergeAndFlush(ICredObjAction entity);
        void DeleteAndFlush(ICredObjAction entity);
        void DeleteCredObjActionByIdAndFlush(Guid id);
        void LockCredObjActionTable();
        void LockCredObjActionTable(TableLockLevel lockLevel);
        /// <summary>
        /// Every member in this block that takes a record takes it as ICustomField. A class
        /// implementing ICustomField passes through an implicit reference conversion, with no cast
        /// needed, as long as it implements no other record interface in this list.
        /// </summary>
        void Create(ICustomField entity, Guid id);
        void CreateAndFlush(ICustomField entity);
        void CreateAndFlush(ICustomField entity, Guid id);
        void UpdateAndFlush(ICustomField entity);
        void Save(ICustomField entity);
        void SaveAndFlush(ICustomField entity);
        ICustomField Merge(ICustomField entity);
        ICustomField MergeAndFlush(ICustomField entity);
        void DeleteAndFlush(ICustomField entity);
        void DeleteCustomFieldByIdAndFlush(Guid id);
        void LockCustomFieldTable();
        void LockCustomFieldTable(TableLockLevel lockLevel);
        /// <summary>
        /// IEmailDetails and IEmailSettings have separate blocks, and none of the signatures here
        /// links one to the other. Writing both therefore takes two separate calls, each bound by
        /// its own parameter type.
        /// </summary>
        void Create(IEmailDetails entity, Guid id);
        void CreateAndFlush(IEmailDetails entity);
        void CreateAndFlush(IEmailDetails entity, Guid id);
        void UpdateAndFlush(IEmailDetails entity);
        void Save(IEmailDetails entity);
        void SaveAndFlush(IEmailDetails entity);
        IEmailDetails Merge(IEmailDetails entity);
        IEmailDetails MergeAndFlush(IEmailDetails entity);
        void DeleteAndFlush(IEmailDetails entity);
        void DeleteEmailDetailsByIdAndFlush(Guid id);
        void LockEmailDetailsTable();
        void LockEmailDetailsTable(TableLockLevel lockLevel);
        /// <summary>
        /// Save and SaveAndFlush both take only the IEmailSettings record and return nothing. The
        /// caller decides between them by name alone, since their signatures are otherwise the
        /// same.
        /// </summary>
        void Create(IEmailSettings entity, Guid id);
        void CreateAndFlush(IEmailSettings entity);
        void CreateAndFlush(IEmailSettings entity, Guid id);
        void UpdateAndFlush(IEmailSettings entity);
        void Save(IEmailSettings entity);
        void SaveAndFlush(IEmailSettings entity);
        IEmailSettings Merge(IEmailSettings entity);
        IEmailSettings MergeAndFlush(IEmailSettings entity);
        void DeleteAndFlush(IEmailSettings entity);
        void DeleteEmailSettingsByIdAndFlush(Guid id);
        void LockEmailSettingsTable();
        void LockEmailSettingsTable(TableLockLevel lockLevel);
        /// <summary>
        /// LockErrorLogTable has to be called before the writes it is meant to cover. The lock is a
        /// separate void call, and nothing in these signatures enforces that order.
        /// </summary>
        void Create(IErrorLog entity, Guid id);
        void CreateAndFlush(IErrorLog entity);
        void CreateAndFlush(IErrorLog entity, Guid id);
        void UpdateAndFlush(IErrorLog entity);
        void Save(IErrorLog entity);
        void SaveAndFlush(IErrorLog entity);
        IErrorLog Merge(IErrorLog entity);
        IErrorLog MergeAndFlush(IErrorLog entity);
        void DeleteAndFlush(IErrorLog entity);
        void DeleteErrorLogByIdAndFlush(Guid id);
        void LockErrorLogTable();
        void LockErrorLogTable(TableLockLevel lockLevel);
        /// <summary>
        /// Passing an IExpectedAnswer held in a variable of the concrete class type works only
        /// while that class implements no second record interface from this list. Once it does,
        /// every call here on that variable becomes ambiguous and needs a cast.
        /// </summary>
        void Create(IExpectedAnswer entity, Guid id);
        void CreateAndFlush(IExpectedAnswer entity);
        void CreateAndFlush(IExpectedAnswer entity, Guid id);
        void UpdateAndFlush(IExpectedAnswer entity);
        void Save(IExpectedAnswer entity);
        void SaveAndFlush(IExpectedAnswer entity);
        IExpectedAnswer Merge(IExpectedAnswer entity);
        IExpectedAnswer MergeAndFlush(IExpectedAnswer entity);
        void DeleteAndFlush(IExpectedAnswer entity);
        void DeleteExpectedAnswerByIdAndFlush(Guid id);
        void LockExpectedAnswerTable();
        void LockExpectedAnswerTable(TableLockLevel lockLevel);
        /// <summary>
        /// IFileAttachment and IFileAttachmentData are separate parameter types. If one extends the
        /// other, a call that passes the derived type binds to the derived block, even though the
        /// base block would also accept it.
        /// </summary>
        void Create(IFileAttachment entity, Guid id);
        void CreateAndFlush(IFileAttachment entity);
        void CreateAndFlush(IFileAttachment entity, Guid id);
        void UpdateAndFlush(IFileAttachment entity);
        void Save(IFileAttachment entity);
        void SaveAndFlush(IFileAttachment entity);
        IFileAttachment Merge(IFileAttachment entity);
        IFileAttachment MergeAndFlush(IFileAttachment entity);
        void DeleteAndFlush(IFileAttachment entity);
        void DeleteFileAttachmentByIdAndFlush(Guid id);
        void LockFileAttachmentTable();
        void LockFileAttachmentTable(TableLockLevel lockLevel);
        /// <summary>
        /// This contract does not stop the same Guid from being passed to Create for a second
        /// IFileAttachmentData. Whether a duplicate id is rejected is up to the implementation and
        /// the store behind it.
        /// </summary>
        void Create(IFileAttachmentData entity, Guid id);
        void CreateAndFlush(IFileAttachmentData entity);
        void CreateAndFlush(IFileAttachmentData entity, Guid id);
        void UpdateAndFlush(IFileAttachmentData entity);
        void Save(IFileAttachmentData entity);
        void SaveAndFlush(IFileAttachmentData entity);
        IFileAttachmentData Merge(IFileAttachmentData entity);
        IFileAttachmentData MergeAndFlush(IFileAttachmentData entity);
        void DeleteAndFlush(IFileAttachmentData entity);
        void DeleteFileAttachmentDataByIdAndFlush(Guid id);
        void LockFileAttachmentDataTable();
        /// <summary>
        /// As in every block, the table lock that takes a TableLockLevel is an overload of the
        /// parameterless one, so a call written without an argument always binds to the
        /// parameterless form.
        /// </summary>
        void LockFileAttachmentDataTable(TableLockLevel lockLevel);
        /// <summary>
        /// Worked count: this interface declares 780 members of its own, 65 blocks of twelve each.
        /// An implementing class must supply every one of them, in addition to whatever the
        /// interfaces it extends require.
        /// </summary>
        void Create(IInstall entity, Guid id);
        void CreateAndFlush(IInstall entity);
        void CreateAndFlush(IInstall entity, Guid id);
        void UpdateAndFlush(IInstall entity);
        void Save(IInstall entity);
        void SaveAndFlush(IInstall entity);
        IInstall Merge(IInstall entity);
        IInstall MergeAndFlush(IInstall entity);
        void DeleteAndFlush(IInstall entity);
        void DeleteInstallByIdAndFlush(Guid id);
        void LockInstallTable();
        void LockInstallTable(TableLockLevel lockLevel);
        /// <summary>
        /// Deleting by Guid needs nothing from a previous read. A caller that first fetches an
        /// IIpFilteringPolicy and then deletes it by id makes two independent calls as far as this
        /// contract shows.
        /// </summary>
        void Create(IIpFilteringPolicy entity, Guid id);
        void CreateAndFlush(IIpFilteringPolicy entity);
        void CreateAndFlush(IIpFilteringPolicy entity, Guid id);
        void UpdateAndFlush(IIpFilteringPolicy entity);
        void Save(IIpFilteringPolicy entity);
        void SaveAndFlush(IIpFilteringPolicy entity);
        IIpFilteringPolicy Merge(IIpFilteringPolicy entity);
        IIpFilteringPolicy MergeAndFlush(IIpFilteringPolicy entity);
        void DeleteAndFlush(IIpFilteringPolicy entity);
        void DeleteIpFilteringPolicyByIdAndFlush(Guid id);
        void LockIpFilteringPolicyTable();
        void LockIpFilteringPolicyTable(TableLockLevel lockLevel);
        /// <summary>
        /// UpdateAndFlush and SaveAndFlush have the same parameter list here. Which one suits a
        /// record that may or may not already exist cannot be told from the signatures, only from
        /// the implementation.
        /// </summary>
        void Create(ILoggingFilter entity, Guid id);
        void CreateAndFlush(ILoggingFilter entity);
        void CreateAndFlush(ILoggingFilter entity, Guid id);
        void UpdateAndFlush(ILoggingFilter entity);
        void Save(ILoggingFilter entity);
        void SaveAndFlush(ILoggingFilter entity);
        ILoggingFilter Merge(ILoggingFilter entity);
        ILoggingFilter MergeAndFlush(ILoggingFilter entity);
        void DeleteAndFlush(ILoggingFilter entity);
        void DeleteLoggingFilterByIdAndFlush(Guid id);
        void LockLoggingFilterTable();
        void LockLoggingFilterTable(TableLockLevel lockLevel);
        /// <summary>
        /// INotification, INotificationTrigger and INotifyAction each have their own block. If any
        /// of them extends another, a call that passes the derived type binds to the derived block
        /// under C#'s rule for the more specific conversion.
        /// </summary>
        void Create(INotification entity, Guid id);
        void CreateAndFlush(INotification entity);
        void CreateAndFlush(INotification entity, Guid id);
        void UpdateAndFlush(INotification entity);
        void Save(INotification entity);
        void SaveAndFlush(INotification entity);
        INotification Merge(INotification entity);
        INotification MergeAndFlush(INotification entity);
        void DeleteAndFlush(INotification entity);
        void DeleteNotificationByIdAndFlush(Guid id);
        void LockNotificationTable();
        void LockNotificationTable(TableLockLevel lockLevel);
        /// <summary>
        /// Binding happens at compile time. An INotificationTrigger held in a variable typed as a
        /// broader interface is sent to whatever overload matches that broader type, not to this
        /// block.
        /// </summary>
        void Create(INotificationTrigger entity, Guid id);
        void CreateAndFlush(INotificationTrigger entity);
        void CreateAndFlush(INotificationTrigger entity, Guid id);
        void UpdateAndFlush(INotificationTrigger entity);
        void Save(INotificationTrigger entity);
        void SaveAndFlush(INotificationTrigger entity);
        INotificationTrigger Merge(INotificationTrigger entity);
        INotificationTrigger MergeAndFlush(INotificationTrigger entity);
        void DeleteAndFlush(INotificationTrigger entity);
        void DeleteNotificationTriggerByIdAndFlush(Guid id);
        void LockNotificationTriggerTable();
        void LockNotificationTriggerTable(TableLockLevel lockLevel);
        /// <summary>
        /// The by-id delete and the table locks take their names from INotifyAction without its
        /// leading I, so renaming the interface means renaming those three members as well.
        /// </summary>
        void Create(INotifyAction entity, Guid id);
        void CreateAndFlush(INotifyAction entity);
        void CreateAndFlush(INotifyAction entity, Guid id);
        void UpdateAndFlush(INotifyAction entity);
        void Save(INotifyAction entity);
        void SaveAndFlush(INotifyAction entity);
        INotifyAction Merge(INotifyAction entity);
        INotifyAction MergeAndFlush(INotifyAction entity);
        void DeleteAndFlush(INotifyAction entity);
        void DeleteNotifyActionByIdAndFlush(Guid id);
        void LockNotifyActionTable();
        void LockNotifyActionTable(TableLockLevel lockLevel);
        /// <summary>
        /// Worked example: a helper Write&lt;T&gt;(T r) where T : IPasswordProfile may call
        /// SaveAndFlush(r) and binds to this block. Without that constraint, the same call does not
        /// compile against these overloads.
        /// </summary>
        void Create(IPasswordProfile entity, Guid id);
        void CreateAndFlush(IPasswordProfile entity);
        void CreateAndFlush(IPasswordProfile entity, Guid id);
        void UpdateAndFlush(IPasswordProfile entity);
        void Save(IPasswordProfile entity);
        void SaveAndFlush(IPasswordProfile entity);
        IPasswordProfile Merge(IPasswordProfile entity);
        IPasswordProfile MergeAndFlush(IPasswordProfile entity);
        void DeleteAndFlush(IPasswordProfile entity);
        void DeletePasswordProfileByIdAndFlush(Guid id);
        void LockPasswordProfileTable();
        void LockPasswordProfileTable(TableLockLevel lockLevel);
        /// <summary>
        /// When callers go on to use the returned IPermissionSet, they should keep the value
        /// returned by Merge or MergeAndFlush rather than their own argument.
        /// </summary>
        void Create(IPermissionSet entity, Guid id);
        void CreateAndFlush(IPermissionSet entity);
        void CreateAndFlush(IPermissionSet entity, Guid id);
        void UpdateAndFlush(IPermissionSet entity);
        void Save(IPermissionSet entity);
        void SaveAndFlush(IPermissionSet entity);
        IPermissionSet Merge(IPermissionSet entity);
        IPermissionSet MergeAndFlush(IPermissionSet entity);
        void DeleteAndFlush(IPermissionSet entity);
        void DeletePermissionSetByIdAndFlush(Guid id);
        void LockPermissionSetTable();
        void LockPermissionSetTable(TableLockLevel lockLevel);
        /// <summary>
        /// The five IProxy record types each get a separate block. No signature here takes one
        /// proxy record type as a parameter of another's block, so each must be written through its
        /// own overloads.
        /// </summary>
        void Create(IProxyData entity, Guid id);
        void CreateAndFlush(IProxyData entity);
        void CreateAndFlush(IProxyData entity, Guid id);
        void UpdateAndFlush(IProxyData entity);
        void Save(IProxyData entity);
        void SaveAndFlush(IProxyData entity);
        IProxyData Merge(IProxyData entity);
        IProxyData MergeAndFlush(IProxyData entity);
        void DeleteAndFlush(IProxyData entity);
        void DeleteProxyDataByIdAndFlush(Guid id);
        void LockProxyDataTable();
        void LockProxyDataTable(TableLockLevel lockLevel);
        /// <summary>
        /// CreateAndFlush with one argument and CreateAndFlush with a Guid share the IProxyPostUrl
        /// parameter. Adding or dropping the id argument at a call site silently switches between
        /// the two overloads.
        /// </summary>
        void Create(IProxyPostUrl entity, Guid id);
        void CreateAndFlush(IProxyPostUrl entity);
        void CreateAndFlush(IProxyPostUrl entity, Guid id);
        void UpdateAndFlush(IProxyPostUrl entity);
        void Save(IProxyPostUrl entity);
        void SaveAndFlush(IProxyPostUrl entity);
        IProxyPostUrl Merge(IProxyPostUrl entity);
        IProxyPostUrl MergeAndFlush(IProxyPostUrl entity);
        void DeleteAndFlush(IProxyPostUrl entity);
        void DeleteProxyPostUrlByIdAndFlush(Guid id);
        void LockProxyPostUrlTable();
        void LockProxyPostUrlTable(TableLockLevel lockLevel);
        /// <summary>
        /// A literal null cannot select this block. Typing the null, for example with a cast to
        /// IProxyRedirectUrl, makes the call bind here.
        /// </summary>
        void Create(IProxyRedirectUrl entity, Guid id);
        void CreateAndFlush(IProxyRedirectUrl entity);
        void CreateAndFlush(IProxyRedirectUrl entity, Guid id);
        void UpdateAndFlush(IProxyRedirectUrl entity);
        void Save(IProxyRedirectUrl entity);
        void SaveAndFlush(IProxyRedirectUrl entity);
        IProxyRedirectUrl Merge(IProxyRedirectUrl entity);
        IProxyRedirectUrl MergeAndFlush(IProxyRedirectUrl entity);
        void DeleteAndFlush(IProxyRedirectUrl entity);
        void DeleteProxyRedirectUrlByIdAndFlush(Guid id);
        void LockProxyRedirectUrlTable();
        void LockProxyRedirectUrlTable(TableLockLevel lockLevel);
        /// <summary>
        /// If a class implemented IProxyRootCertificate together with another record interface,
        /// calls on a variable of that class type would be ambiguous. Casting to
        /// IProxyRootCertificate picks this block.
        /// </summary>
        void Create(IProxyRootCertificate entity, Guid id);
        void CreateAndFlush(IProxyRootCertificate entity);
        void CreateAndFlush(IProxyRootCertificate entity, Guid id);
        void UpdateAndFlush(IProxyRootCertificate entity);
        void Save(IProxyRootCertificate entity);
        void SaveAndFlush(IProxyRootCertificate entity);
        IProxyRootCertificate Merge(IProxyRootCertificate entity);
        IProxyRootCertificate MergeAndFlush(IProxyRootCertificate entity);
        void DeleteAndFlush(IProxyRootCertificate entity);
        void DeleteProxyRootCertificateByIdAndFlush(Guid id);
        void LockProxyRootCertificateTable();
        void LockProxyRootCertificateTable(TableLockLevel lockLevel);
        /// <summary>
        /// A rename of IProxySessionRecord carries over to the nine record-taking members through
        /// their parameter type. The three members with the name built into them must be changed by
        /// hand.
        /// </summary>
        void Create(IProxySessionRecord entity, Guid id);
        void CreateAndFlush(IProxySessionRecord entity);
        void CreateAndFlush(IProxySessionRecord entity, Guid id);
        void UpdateAndFlush(IProxySessionRecord entity);
        void Save(IProxySessionRecord entity);
        void SaveAndFlush(IProxySessionRecord entity);
        IProxySessionRecord Merge(IProxySessionRecord entity);
        IProxySessionRecord MergeAndFlush(IProxySessionRecord entity);
        void DeleteAndFlush(IProxySessionRecord entity);
        void DeleteProxySessionRecordByIdAndFlush(Guid id);
        void LockProxySessionRecordTable();
        void LockProxySessionRecordTable(TableLockLevel lockLevel);
        /// <summary>
        /// In Create(IQuestion, Guid), the id is an argument separate from the record. Nothing in
        /// this signature checks it against any id the record itself may carry.
        /// </summary>
        void Create(IQuestion entity, Guid id);
        void CreateAndFlush(IQuestion entity);
        void CreateAndFlush(IQuestion entity, Guid id);
        void UpdateAndFlush(IQuestion entity);
        void Save(IQuestion entity);
        void SaveAndFlush(IQuestion entity);
        IQuestion Merge(IQuestion entity);
        IQuestion MergeAndFlush(IQuestion entity);
        void DeleteAndFlush(IQuestion entity);
        void DeleteQuestionByIdAndFlush(Guid id);
        void LockQuestionTable();
        void LockQuestionTable(TableLockLevel lockLevel);
        /// <summary>
        /// Following the naming rule for every block, the lock and by-id delete names are the
        /// record interface name minus its leading I, so they read LockRdpTargetThumbprintTable and
        /// DeleteRdpTargetThumbprintByIdAndFlush.
        /// </summary>
        void Create(IRdpTargetThumbprint entity, Guid id);
        void CreateAndFlush(IRdpTargetThumbprint entity);
        void CreateAndFlush(IRdpTargetThumbprint entity, Guid id);
        void UpdateAndFlush(IRdpTargetThumbprint entity);
        void Save(IRdpTargetThumbprint entity);
        void SaveAndFlush(IRdpTargetThumbprint entity);
        IRdpTargetThumbprint Merge(IRdpTargetThumbprint entity);
        IRdpTargetThumbprint MergeAndFlush(IRdpTargetThumbprint entity);
        void DeleteAndFlush(IRdpTargetThumbprint entity);
        void DeleteRdpTargetThumbprintByIdAndFlush(Guid id);
        void LockRdpTargetThumbprintTable();
        void LockRdpTargetThumbprintTable(TableLockLevel lockLevel);
        /// <summary>
        /// DeleteRequireCommentByIdAndFlush accepts any Guid. The compiler cannot tell whether the
        /// id came from an IRequireComment or from some other record type.
        /// </summary>
        void Create(IRequireComment entity, Guid id);
        void CreateAndFlush(IRequireComment entity);
        void CreateAndFlush(IRequireComment entity, Guid id);
        void UpdateAndFlush(IRequireComment entity);
        void Save(IRequireComment entity);
        void SaveAndFlush(IRequireComment entity);
        IRequireComment Merge(IRequireComment entity);
        IRequireComment MergeAndFlush(IRequireComment entity);
        void DeleteAndFlush(IRequireComment entity);
        void DeleteRequireCommentByIdAndFlush(Guid id);
        void LockRequireCommentTable();
        void LockRequireCommentTable(TableLockLevel lockLevel);
        /// <summary>
        /// IResetData, IResetUser and IUser are three distinct parameter types with three separate
        /// blocks. A call binds to exactly one of them, chosen by the static type of its argument.
        /// </summary>
        void Create(IResetData entity, Guid id);
        void CreateAndFlush(IResetData entity);
        void CreateAndFlush(IResetData entity, Guid id);
        void UpdateAndFlush(IResetData entity);
        void Save(IResetData entity);
        void SaveAndFlush(IResetData entity);
        IResetData Merge(IResetData entity);
        IResetData MergeAndFlush(IResetData entity);
        void DeleteAndFlush(IResetData entity);
        void DeleteResetDataByIdAndFlush(Guid id);
        void LockResetDataTable();
        void LockResetDataTable(TableLockLevel lockLevel);
        /// <summary>
        /// Each member in this block takes either an IResetUser, a Guid or a TableLockLevel, so the
        /// block adds no new kinds of parameter beyond those the other blocks use.
        /// </summary>
        void Create(IResetUser entity, Guid id);
        void CreateAndFlush(IResetUser entity);
        void CreateAndFlush(IResetUser entity, Guid id);
        void UpdateAndFlush(IResetUser entity);
        void Save(IResetUser entity);
        void SaveAndFlush(IResetUser entity);
        IResetUser Merge(IResetUser entity);
        IResetUser MergeAndFlush(IResetUser entity);
        void DeleteAndFlush(IResetUser entity);
        void DeleteResetUserByIdAndFlush(Guid id);
        void LockResetUserTable();
        void LockResetUserTable(TableLockLevel lockLevel);
        /// <summary>
        /// The names in each block follow the interface name exactly, singular or plural. That is
        /// why this block uses DeleteSettingByIdAndFlush while the email block uses
        /// DeleteEmailSettingsByIdAndFlush.
        /// </summary>
        void Create(ISetting entity, Guid id);
        void CreateAndFlush(ISetting entity);
        void CreateAndFlush(ISetting entity, Guid id);
        void UpdateAndFlush(ISetting entity);
        void Save(ISetting entity);
        void SaveAndFlush(ISetting entity);
        ISetting Merge(ISetting entity);
        ISetting MergeAndFlush(ISetting entity);
        void DeleteAndFlush(ISetting entity);
        void DeleteSettingByIdAndFlush(Guid id);
        void LockSettingTable();
        void LockSettingTable(TableLockLevel lockLevel);
        /// <summary>
        /// Nothing in these signatures ties the writes in this block to a table lock. Code that
        /// needs LockSmtpConfigTable held during UpdateAndFlush must call the lock first.
        /// </summary>
        void Create(ISmtpConfig entity, Guid id);
        void CreateAndFlush(ISmtpConfig entity);
        void CreateAndFlush(ISmtpConfig entity, Guid id);
        void UpdateAndFlush(ISmtpConfig entity);
        void Save(ISmtpConfig entity);
        void SaveAndFlush(ISmtpConfig entity);
        ISmtpConfig Merge(ISmtpConfig entity);
        ISmtpConfig MergeAndFlush(ISmtpConfig entity);
        void DeleteAndFlush(ISmtpConfig entity);
        void DeleteSmtpConfigByIdAndFlush(Guid id);
        void LockSmtpConfigTable();
        void LockSmtpConfigTable(TableLockLevel lockLevel);
        /// <summary>
        /// ISshServerKeyHash gets the full block of twelve like every other record type, with no
        /// extra member and none left out.
        /// </summary>
        void Create(ISshServerKeyHash entity, Guid id);
        void CreateAndFlush(ISshServerKeyHash entity);
        void CreateAndFlush(ISshServerKeyHash entity, Guid id);
        void UpdateAndFlush(ISshServerKeyHash entity);
        void Save(ISshServerKeyHash entity);
        void SaveAndFlush(ISshServerKeyHash entity);
        ISshServerKeyHash Merge(ISshServerKeyHash entity);
        ISshServerKeyHash MergeAndFlush(ISshServerKeyHash entity);
        void DeleteAndFlush(ISshServerKeyHash entity);
        void DeleteSshServerKeyHashByIdAndFlush(Guid id);
        void LockSshServerKeyHashTable();
        void LockSshServerKeyHashTable(TableLockLevel lockLevel);
        /// <summary>
        /// ISysLog and IErrorLog are unrelated parameter types here. A record typed as one never
        /// binds to the other's Save or DeleteAndFlush.
        /// </summary>
        void Create(ISysLog entity, Guid id);
        void CreateAndFlush(ISysLog entity);
        void CreateAndFlush(ISysLog entity, Guid id);
        void UpdateAndFlush(ISysLog entity);
        void Save(ISysLog entity);
        void SaveAndFlush(ISysLog entity);
        ISysLog Merge(ISysLog entity);
        ISysLog MergeAndFlush(ISysLog entity);
        void DeleteAndFlush(ISysLog entity);
        void DeleteSysLogByIdAndFlush(Guid id);
        void LockSysLogTable();
        void LockSysLogTable(TableLockLevel lockLevel);
        /// <summary>
        /// Because the record interface name is short, this block's name-bearing members are
        /// DeleteTagByIdAndFlush and LockTagTable. They follow the same drop-the-I rule as every
        /// other block.
        /// </summary>
        void Create(ITag entity, Guid id);
        void CreateAndFlush(ITag entity);
        void CreateAndFlush(ITag entity, Guid id);
        void UpdateAndFlush(ITag entity);
        void Save(ITag entity);
        void SaveAndFlush(ITag entity);
        ITag Merge(ITag entity);
        ITag MergeAndFlush(ITag entity);
        void DeleteAndFlush(ITag entity);
        void DeleteTagByIdAndFlush(Guid id);
        void LockTagTable();
        void LockTagTable(TableLockLevel lockLevel);
        /// <summary>
        /// IUserPreferences and IUser are separate types despite the shared start of their names.
        /// Each gets its own overloads, and a variable of one does not bind to the other's block
        /// unless its interface extends the other.
        /// </summary>
        void Create(IUserPreferences entity, Guid id);
        void CreateAndFlush(IUserPreferences entity);
        void CreateAndFlush(IUserPreferences entity, Guid id);
        void UpdateAndFlush(IUserPreferences entity);
        void Save(IUserPreferences entity);
        void SaveAndFlush(IUserPreferences entity);
        IUserPreferences Merge(IUserPreferences entity);
        IUserPreferences MergeAndFlush(IUserPreferences entity);
        void DeleteAndFlush(IUserPreferences entity);
        void DeleteUserPreferencesByIdAndFlush(Guid id);
        void LockUserPreferencesTable();
        void LockUserPreferencesTable(TableLockLevel lockLevel);
        /// <summary>
        /// Blocks from IAccessRow up to this one are declared in case-insensitive alphabetical
        /// order. The blocks after it do not continue that sequence.
        /// </summary>
        void Create(IVersionNumber entity, Guid id);
        void CreateAndFlush(IVersionNumber entity);
        void CreateAndFlush(IVersionNumber entity, Guid id);
        void UpdateAndFlush(IVersionNumber entity);
        void Save(IVersionNumber entity);
        void SaveAndFlush(IVersionNumber entity);
        IVersionNumber Merge(IVersionNumber entity);
        IVersionNumber MergeAndFlush(IVersionNumber entity);
        void DeleteAndFlush(IVersionNumber entity);
        void DeleteVersionNumberByIdAndFlush(Guid id);
        void LockVersionNumberTable();
        void LockVersionNumberTable(TableLockLevel lockLevel);
        /// <summary>
        /// IUser would sort before IVersionNumber yet is declared after it. Declaration order
        /// inside an interface has no effect on overload resolution or on implementing classes, so
        /// where a new block is placed changes nothing for callers.
        /// </summary>
        void Create(IUser entity, Guid id);
        void CreateAndFlush(IUser entity);
        void CreateAndFlush(IUser entity, Guid id);
        void UpdateAndFlush(IUser entity);
        void Save(IUser entity);
        void SaveAndFlush(IUser entity);
        IUser Merge(IUser entity);
        IUser MergeAndFlush(IUser entity);
        void DeleteAndFlush(IUser entity);
        void DeleteUserByIdAndFlush(Guid id);
        void LockUserTable();
        void LockUserTable(TableLockLevel lockLevel);
        /// <summary>
        /// The Role block uses the same members as every other block. A caller writing a user and a
        /// role makes separate calls bound by the parameter types IUser and IRole.
        /// </summary>
        void Create(IRole entity, Guid id);
        void CreateAndFlush(IRole entity);
        void CreateAndFlush(IRole entity, Guid id);
        void UpdateAndFlush(IRole entity);
        void Save(IRole entity);
        void SaveAndFlush(IRole entity);
        IRole Merge(IRole entity);
        IRole MergeAndFlush(IRole entity);
        void DeleteAndFlush(IRole entity);
        void DeleteRoleByIdAndFlush(Guid id);
        void LockRoleTable();
        void LockRoleTable(TableLockLevel lockLevel);
        /// <summary>
        /// IUserPolicy is a distinct overload target from IUser. If one extended the other, a call
        /// that passes the derived type would bind to the derived block.
        /// </summary>
        void Create(IUserPolicy entity, Guid id);
        void CreateAndFlush(IUserPolicy entity);
        void CreateAndFlush(IUserPolicy entity, Guid id);
        void UpdateAndFlush(IUserPolicy entity);
        void Save(IUserPolicy entity);
        void SaveAndFlush(IUserPolicy entity);
        IUserPolicy Merge(IUserPolicy entity);
        IUserPolicy MergeAndFlush(IUserPolicy entity);
        void DeleteAndFlush(IUserPolicy entity);
        void DeleteUserPolicyByIdAndFlush(Guid id);
        void LockUserPolicyTable();
        void LockUserPolicyTable(TableLockLevel lockLevel);
        /// <summary>
        /// IUserOptions and IUserPreferences each have their own block, and nothing in these
        /// signatures connects the two.
        /// </summary>
        void Create(IUserOptions entity, Guid id);
        void CreateAndFlush(IUserOptions entity);
        void CreateAndFlush(IUserOptions entity, Guid id);
        void UpdateAndFlush(IUserOptions entity);
        void Save(IUserOptions entity);
        void SaveAndFlush(IUserOptions entity);
        IUserOptions Merge(IUserOptions entity);
        IUserOptions MergeAndFlush(IUserOptions entity);
        void DeleteAndFlush(IUserOptions entity);
        void DeleteUserOptionsByIdAndFlush(Guid id);
        void LockUserOptionsTable();
        void LockUserOptionsTable(TableLockLevel lockLevel);
        /// <summary>
        /// IUserDirectory and IVirtualDirectory are unrelated parameter types here, so their two
        /// blocks never compete for the same argument unless one interface extends the other.
        /// </summary>
        void Create(IUserDirectory entity, Guid id);
        void CreateAndFlush(IUserDirectory entity);
        void CreateAndFlush(IUserDirectory entity, Guid id);
        void UpdateAndFlush(IUserDirectory entity);
        void Save(IUserDirectory entity);
        void SaveAndFlush(IUserDirectory entity);
        IUserDirectory Merge(IUserDirectory entity);
        IUserDirectory MergeAndFlush(IUserDirectory entity);
        void DeleteAndFlush(IUserDirectory entity);
        void DeleteUserDirectoryByIdAndFlush(Guid id);
        void LockUserDirectoryTable();
        void LockUserDirectoryTable(TableLockLevel lockLevel);
        /// <summary>
        /// The blocks from IVirtualDirectory through IVirtualFileMetadata are declared in
        /// alphabetical order among themselves.
        /// </summary>
        void Create(IVirtualDirectory entity, Guid id);
        void CreateAndFlush(IVirtualDirectory entity);
        void CreateAndFlush(IVirtualDirectory entity, Guid id);
        void UpdateAndFlush(IVirtualDirectory entity);
        void Save(IVirtualDirectory entity);
        void SaveAndFlush(IVirtualDirectory entity);
        IVirtualDirectory Merge(IVirtualDirectory entity);
        IVirtualDirectory MergeAndFlush(IVirtualDirectory entity);
        void DeleteAndFlush(IVirtualDirectory entity);
        void DeleteVirtualDirectoryByIdAndFlush(Guid id);
        void LockVirtualDirectoryTable();
        void LockVirtualDirectoryTable(TableLockLevel lockLevel);
        /// <summary>
        /// If IVirtualFileData or IVirtualFileMetadata extends IVirtualFile, a call that passes the
        /// derived type binds to that derived block rather than to this one, because C# prefers the
        /// more specific parameter type.
        /// </summary>
        void Create(IVirtualFile entity, Guid id);
        void CreateAndFlush(IVirtualFile entity);
        void CreateAndFlush(IVirtualFile entity, Guid id);
        void UpdateAndFlush(IVirtualFile entity);
        void Save(IVirtualFile entity);
        void SaveAndFlush(IVirtualFile entity);
        IVirtualFile Merge(IVirtualFile entity);
        IVirtualFile MergeAndFlush(IVirtualFile entity);
        void DeleteAndFlush(IVirtualFile entity);
        void DeleteVirtualFileByIdAndFlush(Guid id);
        void LockVirtualFileTable();
        void LockVirtualFileTable(TableLockLevel lockLevel);
        /// <summary>
        /// This contract does not guard against a second Create with a Guid already used for an
        /// IVirtualFileData. The outcome of such a duplicate rests with the implementation.
        /// </summary>
        void Create(IVirtualFileData entity, Guid id);
        void CreateAndFlush(IVirtualFileData entity);
        void CreateAndFlush(IVirtualFileData entity, Guid id);
        void UpdateAndFlush(IVirtualFileData entity);
        void Save(IVirtualFileData entity);
        void SaveAndFlush(IVirtualFileData entity);
        IVirtualFileData Merge(IVirtualFileData entity);
        IVirtualFileData MergeAndFlush(IVirtualFileData entity);
        void DeleteAndFlush(IVirtualFileData entity);
        void DeleteVirtualFileDataByIdAndFlush(Guid id);
        void LockVirtualFileDataTable();
        void LockVirtualFileDataTable(TableLockLevel lockLevel);
        /// <summary>
        /// Merge and MergeAndFlush here return IVirtualFileMetadata. Assigning the result to a
        /// variable of a record type it does not implement would not compile.
        /// </summary>
        void Create(IVirtualFileMetadata entity, Guid id);
        void CreateAndFlush(IVirtualFileMetadata entity);
        void CreateAndFlush(IVirtualFileMetadata entity, Guid id);
        void UpdateAndFlush(IVirtualFileMetadata entity);
        void Save(IVirtualFileMetadata entity);
        void SaveAndFlush(IVirtualFileMetadata entity);
        IVirtualFileMetadata Merge(IVirtualFileMetadata entity);
        IVirtualFileMetadata MergeAndFlush(IVirtualFileMetadata entity);
        void DeleteAndFlush(IVirtualFileMetadata entity);
        void DeleteVirtualFileMetadataByIdAndFlush(Guid id);
        void LockVirtualFileMetadataTable();
        void LockVirtualFileMetadataTable(TableLockLevel lockLevel);
        /// <summary>
        /// The blocks from ITaskActionConfiguration through ITaskExecutionLog are declared in
        /// alphabetical order among themselves, as are the two template blocks that follow them.
        /// </summary>
        void Create(ITaskActionConfiguration entity, Guid id);
        void CreateAndFlush(ITaskActionConfiguration entity);
        void CreateAndFlush(ITaskActionConfiguration entity, Guid id);
        void UpdateAndFlush(ITaskActionConfiguration entity);
        void Save(ITaskActionConfiguration entity);
        void SaveAndFlush(ITaskActionConfiguration entity);
        ITaskActionConfiguration Merge(ITaskActionConfiguration entity);
        ITaskActionConfiguration MergeAndFlush(ITaskActionConfiguration entity);
        void DeleteAndFlush(ITaskActionConfiguration entity);
        void DeleteTaskActionConfigurationByIdAndFlush(Guid id);
        void LockTaskActionConfigurationTable();
        void LockTaskActionConfigurationTable(TableLockLevel lockLevel);
        /// <summary>
        /// ITaskConfiguration and ITaskActionConfiguration have separate blocks. A record typed as
        /// one is never routed to the other's members.
        /// </summary>
        void Create(ITaskConfiguration entity, Guid id);
        void CreateAndFlush(ITaskConfiguration entity);
        void CreateAndFlush(ITaskConfiguration entity, Guid id);
        void UpdateAndFlush(ITaskConfiguration entity);
        void Save(ITaskConfiguration entity);
        void SaveAndFlush(ITaskConfiguration entity);
        ITaskConfiguration Merge(ITaskConfiguration entity);
        ITaskConfiguration MergeAndFlush(ITaskConfiguration entity);
        void DeleteAndFlush(ITaskConfiguration entity);
        void DeleteTaskConfigurationByIdAndFlush(Guid id);
        void LockTaskConfigurationTable();
        void LockTaskConfigurationTable(TableLockLevel lockLevel);
        /// <summary>
        /// ITaskExecutionLock is an ordinary record type with its own block.
        /// LockTaskExecutionLockTable is this block's table-lock member like any other and takes no
        /// record or id, while creating or saving an ITaskExecutionLock goes through the
        /// record-taking members.
        /// </summary>
        void Create(ITaskExecutionLock entity, Guid id);
        void CreateAndFlush(ITaskExecutionLock entity);
        void CreateAndFlush(ITaskExecutionLock entity, Guid id);
        void UpdateAndFlush(ITaskExecutionLock entity);
        void Save(ITaskExecutionLock entity);
        void SaveAndFlush(ITaskExecutionLock entity);
        ITaskExecutionLock Merge(ITaskExecutionLock entity);
        ITaskExecutionLock MergeAndFlush(ITaskExecutionLock entity);
        void DeleteAndFlush(ITaskExecutionLock entity);
        void DeleteTaskExecutionLockByIdAndFlush(Guid id);
        void LockTaskExecutionLockTable();
        void LockTaskExecutionLockTable(TableLockLevel lockLevel);
        /// <summary>
        /// As with every block, deleting an ITaskExecutionLog needs either the record for
        /// DeleteAndFlush or its Guid for the by-id form. The compiler does not check that a given
        /// Guid belongs to this record type.
        /// </summary>
        void Create(ITaskExecutionLog entity, Guid id);
        void CreateAndFlush(ITaskExecutionLog entity);
        void CreateAndFlush(ITaskExecutionLog entity, Guid id);
        void UpdateAndFlush(ITaskExecutionLog entity);
        void Save(ITaskExecutionLog entity);
        void SaveAndFlush(ITaskExecutionLog entity);
        ITaskExecutionLog Merge(ITaskExecutionLog entity);
        ITaskExecutionLog MergeAndFlush(ITaskExecutionLog entity);
        void DeleteAndFlush(ITaskExecutionLog entity);
        void DeleteTaskExecutionLogByIdAndFlush(Guid id);
        void LockTaskExecutionLogTable();
        void LockTaskExecutionLogTable(TableLockLevel lockLevel);
        /// <summary>
        /// If ITemplateContent extends ITemplate, a call that passes an ITemplateContent binds to
        /// the next block. Reaching this block with it would need a cast to ITemplate.
        /// </summary>
        void Create(ITemplate entity, Guid id);
        void CreateAndFlush(ITemplate entity);
        void CreateAndFlush(ITemplate entity, Guid id);
        void UpdateAndFlush(ITemplate entity);
        void Save(ITemplate entity);
        void SaveAndFlush(ITemplate entity);
        ITemplate Merge(ITemplate entity);
        ITemplate MergeAndFlush(ITemplate entity);
        void DeleteAndFlush(ITemplate entity);
        void DeleteTemplateByIdAndFlush(Guid id);
        void LockTemplateTable();
        void LockTemplateTable(TableLockLevel lockLevel);
        /// <summary>
        /// This final block brings the total to 65 record types. Adding another means twelve more
        /// declarations here and twelve more members in each implementing class.
        /// </summary>
        void Create(ITemplateContent entity, Guid id);
        void CreateAndFlush(ITemplateContent entity);
        void CreateAndFlush(ITemplateContent entity, Guid id);
        void UpdateAndFlush(ITemplateContent entity);
        void Save(ITemplateContent entity);
        void SaveAndFlush(ITemplateContent entity);
        ITemplateContent Merge(ITemplateContent entity);
        ITemplateContent MergeAndFlush(ITemplateContent entity);
        void DeleteAndFlush(ITemplateContent entity);
        void DeleteTemplateContentByIdAndFlush(Guid id);
        void LockTemplateContentTable();
        void LockTemplateContentTable(TableLockLevel lockLevel);
    }
}
