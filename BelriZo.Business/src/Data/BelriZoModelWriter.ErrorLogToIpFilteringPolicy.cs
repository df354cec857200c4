/*
 * Maps the model's reader and writer interfaces onto TypedWriter's generic data-access methods for
 * email settings, error logs, expected answers, file attachments, file attachment data, installs,
 * IP filtering policies and logging filters. Each member is an explicit interface implementation
 * whose one-line body calls a TypedWriter method closed over one record type. None of these
 * members keeps state of its own, so sessions, queries and persistence are handled by TypedWriter.
 * Reads return LINQ IQueryable objects, NHibernate ICriteria, read-only lists, counts or single
 * records. Audit history comes back as revision numbers, records at a revision, or NHibernate
 * Envers IAuditQuery objects. Writes are split into plain forms on IBelriZoModelWriterBase and
 * flush, save, merge and lock forms on IBelriZoModelWriter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Envers.Query;
using NHibernate.Criterion;
using MelveTec;
using MelveTec.Typed;
using BeltaTor.Model;
using Pleasant.VirtualFileSystem;
using Pleasant.Processing.Database;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
        /// <summary>
        /// The email settings writer members follow the same forwarding pattern as the regions
        /// below. Update and Delete sit on IBelriZoModelWriterBase, and the flush, save, merge and
        /// lock forms sit on IBelriZoModelWriter.
        /// </summary>
        void IBelriZoModelWriterBase.Update(IEmailSettings entity) { base.Update(entity); }
        /// <summary>
        /// The type argument of base.Delete is inferred from the IEmailSettings parameter, so the
        /// call binds to the TypedWriter method closed over IEmailSettings. The base. prefix keeps
        /// that binding on TypedWriter even if another part of this partial class declares a Delete
        /// of its own.
        /// </summary>
        void IBelriZoModelWriterBase.Delete(IEmailSettings entity) { base.Delete(entity); }
        /// <summary>
        /// Only a Guid is passed, and a Guid gives the compiler nothing to infer the record type
        /// from. The type argument is therefore written out, and it alone decides which record type
        /// the id is deleted from. A wrong type argument here would still compile.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteEmailSettingsById(Guid id) { base.DeleteById<IEmailSettings>(id); }
        /// <summary>
        /// This overload takes the id from the caller and passes it to TypedWriter along with the
        /// entity, in the same order it received them.
        /// </summary>
        void IBelriZoModelWriter.Create(IEmailSettings entity, Guid id) { base.Create(entity, id); }
        /// <summary>
        /// Each AndFlush member maps one-to-one onto the TypedWriter method of the same name, so
        /// TypedWriter decides when and how the flush happens. This class adds no flush call of its
        /// own.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IEmailSettings entity) { base.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IEmailSettings entity, Guid id) { base.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IEmailSettings entity) { base.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IEmailSettings entity) { base.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IEmailSettings entity) { base.SaveAndFlush(entity); }
        /// <summary>
        /// Returns whatever TypedWriter.Merge returns, typed as IEmailSettings so callers need no
        /// cast. Nothing here ties the result to the argument object, so callers should keep
        /// working with the returned reference.
        /// </summary>
        IEmailSettings IBelriZoModelWriter.Merge(IEmailSettings entity) { return base.Merge(entity); }
        IEmailSettings IBelriZoModelWriter.MergeAndFlush(IEmailSettings entity) { return base.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IEmailSettings entity) { base.DeleteAndFlush(entity); }
        void IBelriZoModelWriter.DeleteEmailSettingsByIdAndFlush(Guid id) { base.DeleteByIdAndFlush<IEmailSettings>(id); }
        /// <summary>
        /// The parameterless overload calls Lock&lt;T&gt;() with no level and leaves that choice to
        /// TypedWriter. Both lock overloads need the explicit type argument because neither
        /// receives a value of the record type.
        /// </summary>
        void IBelriZoModelWriter.LockEmailSettingsTable() { base.Lock<IEmailSettings>(); }
        /// <summary>
        /// lockLevel is passed through unchanged and is not checked here, so any TableLockLevel
        /// value the caller supplies reaches Lock&lt;IEmailSettings&gt;.
        /// </summary>
        void IBelriZoModelWriter.LockEmailSettingsTable(TableLockLevel lockLevel) { base.Lock<IEmailSettings>(lockLevel); }
        #region Error Log
        /// <summary>
        /// Every member of this class is an explicit interface implementation that forwards to the
        /// generic TypedWriter method for one record type. The class is internal and sealed, so
        /// callers reach these members only through IBelriZoModelReaderBase, IBelriZoModelReader,
        /// IBelriZoModelWriterBase or IBelriZoModelWriter references. Each region repeats the same
        /// shape, so a new record type is added by copying a region and changing only the type
        /// argument and the names.
        /// </summary>
        IQueryable<IErrorLog> IBelriZoModelReaderBase.ErrorLogs { get { return base.Linq<IErrorLog>(); } }
        /// <summary>
        /// Returns an NHibernate ICriteria rooted at IErrorLog. The caller narrows it, for example
        /// with Add(Restrictions.Eq(...)), and runs it with List or UniqueResult. This member adds
        /// no restrictions of its own.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.ErrorLogCriteriaQuery() { return base.Criteria<IErrorLog>(); }
        /// <summary>
        /// The result is typed IReadOnlyList, so callers can index it and read Count but cannot add
        /// or remove items through that interface.
        /// </summary>
        IReadOnlyList<IErrorLog> IBelriZoModelReaderBase.ListErrorLogs() { return base.List<IErrorLog>(); }
        bool IBelriZoModelReaderBase.AnyErrorLogs() { return base.Any<IErrorLog>(); }
        /// <summary>
        /// The count is a long, so totals above int.MaxValue (2,147,483,647) still fit without
        /// overflow.
        /// </summary>
        long IBelriZoModelReaderBase.CountErrorLogs() { return base.Count<IErrorLog>(); }
        /// <summary>
        /// This overload takes no id and adds no condition, so TypedWriter's Single&lt;T&gt;()
        /// alone decides which record is returned. The overload below selects the record by its
        /// Guid.
        /// </summary>
        IErrorLog IBelriZoModelReaderBase.SingleErrorLog() { return base.Single<IErrorLog>(); }
        IErrorLog IBelriZoModelReaderBase.SingleErrorLog(Guid id) { return base.Single<IErrorLog>(id); }
        /// <summary>
        /// Differs from SingleErrorLog(Guid) only in forwarding to SingleOrDefault&lt;T&gt; instead
        /// of Single&lt;T&gt;. How each one treats an id with no matching record is set by
        /// TypedWriter.
        /// </summary>
        IErrorLog IBelriZoModelReaderBase.SingleOrDefaultErrorLog(Guid id) { return base.SingleOrDefault<IErrorLog>(id); }
        /// <summary>
        /// Declared on the reader interface, so code that holds only IBelriZoModelReaderBase can
        /// still obtain an IErrorLog instance. This member passes the instance to no write method.
        /// The Create overloads below take the same IErrorLog type.
        /// </summary>
        IErrorLog IBelriZoModelReaderBase.NewErrorLog() { return base.New<IErrorLog>(); }
        /// <summary>
        /// Forwards to GetProxy&lt;T&gt; rather than Single&lt;T&gt;. It sits on
        /// IBelriZoModelReader, so callers that hold only the base reader interface cannot reach
        /// it.
        /// </summary>
        IErrorLog IBelriZoModelReader.ErrorLogProxy(Guid id) { return base.GetProxy<IErrorLog>(id); }
        /// <summary>
        /// Revision numbers are longs, the same type as the revision parameter of
        /// SingleErrorLogAtRevision. A value from this sequence can therefore be passed back there
        /// for the same id.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetErrorLogRevisions(Guid id) { return base.GetRevisions<IErrorLog>(id); }
        /// <summary>
        /// The id and the revision go straight through. For example, with a revision value of 12
        /// taken from GetErrorLogRevisions(id), this calls SingleAtRevision&lt;IErrorLog&gt;(id,
        /// 12).
        /// </summary>
        IErrorLog IBelriZoModelReader.SingleErrorLogAtRevision(Guid id, long revision) { return base.SingleAtRevision<IErrorLog>(id, revision); }
        /// <summary>
        /// The two flags are forwarded in the same order to QueryRevisionsOfType. The caller can
        /// then add conditions to the returned IAuditQuery with Add and execute it with
        /// GetResultList.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfErrorLogs(bool entitiesOnly, bool includeDeleted) { return base.QueryRevisionsOfType<IErrorLog>(entitiesOnly, includeDeleted); }
        /// <summary>
        /// Takes one revision number and an includeUnchanged flag and forwards both unchanged to
        /// QueryTypeAtRevision. The result is again an IAuditQuery for the caller to finish.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryErrorLogsAtRevision(long revision, bool includeUnchanged) { return base.QueryTypeAtRevision<IErrorLog>(revision, includeUnchanged); }
        /// <summary>
        /// Writer members are split between IBelriZoModelWriterBase and IBelriZoModelWriter. The
        /// base interface carries only Create, Update, Delete and DeleteById. The flush, save,
        /// merge and lock variants sit on IBelriZoModelWriter, so callers holding only the base
        /// interface cannot reach them.
        /// </summary>
        void IBelriZoModelWriterBase.Create(IErrorLog entity) { base.Create(entity); }
        /// <summary>
        /// No entity-taking writer member checks its argument, so a null entity reaches the
        /// matching TypedWriter method unchanged. Whatever happens next is decided there.
        /// </summary>
        void IBelriZoModelWriterBase.Update(IErrorLog entity) { base.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IErrorLog entity) { base.Delete(entity); }
        void IBelriZoModelWriterBase.DeleteErrorLogById(Guid id) { base.DeleteById<IErrorLog>(id); }
        /// <summary>
        /// A caller that holds only IBelriZoModelWriterBase has no Create form that accepts an id.
        /// Supplying one requires an IBelriZoModelWriter reference.
        /// </summary>
        void IBelriZoModelWriter.Create(IErrorLog entity, Guid id) { base.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IErrorLog entity) { base.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IErrorLog entity, Guid id) { base.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IErrorLog entity) { base.UpdateAndFlush(entity); }
        /// <summary>
        /// Save forwards to TypedWriter.Save, which is a separate entry point from Create and
        /// Update. This member does not choose between them.
        /// </summary>
        void IBelriZoModelWriter.Save(IErrorLog entity) { base.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IErrorLog entity) { base.SaveAndFlush(entity); }
        IErrorLog IBelriZoModelWriter.Merge(IErrorLog entity) { return base.Merge(entity); }
        IErrorLog IBelriZoModelWriter.MergeAndFlush(IErrorLog entity) { return base.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IErrorLog entity) { base.DeleteAndFlush(entity); }
        /// <summary>
        /// Combines the two patterns above. The type argument is explicit because only a Guid is
        /// passed, and the AndFlush form of TypedWriter is the one called.
        /// </summary>
        void IBelriZoModelWriter.DeleteErrorLogByIdAndFlush(Guid id) { base.DeleteByIdAndFlush<IErrorLog>(id); }
        void IBelriZoModelWriter.LockErrorLogTable() { base.Lock<IErrorLog>(); }
        void IBelriZoModelWriter.LockErrorLogTable(TableLockLevel lockLevel) { base.Lock<IErrorLog>(lockLevel); }
        #endregion Error Log
        #region Expected Answer
        /// <summary>
        /// Expected answers also get no revision or audit query members, while error logs, file
        /// attachments, installs, IP filtering policies and logging filters do. Adding such members
        /// here also requires declaring them on IBelriZoModelReader, because every member of this
        /// class is an explicit interface implementation.
        /// </summary>
        IQueryable<IExpectedAnswer> IBelriZoModelReaderBase.ExpectedAnswers { get { return base.Linq<IExpectedAnswer>(); } }
        ICriteria IBelriZoModelReaderBase.ExpectedAnswerCriteriaQuery() { return base.Criteria<IExpectedAnswer>(); }
        IReadOnlyList<IExpectedAnswer> IBelriZoModelReaderBase.ListExpectedAnswers() { return base.List<IExpectedAnswer>(); }
        bool IBelriZoModelReaderBase.AnyExpectedAnswers() { return base.Any<IExpectedAnswer>(); }
        long IBelriZoModelReaderBase.CountExpectedAnswers() { return base.Count<IExpectedAnswer>(); }
        IExpectedAnswer IBelriZoModelReaderBase.SingleExpectedAnswer() { return base.Single<IExpectedAnswer>(); }
        IExpectedAnswer IBelriZoModelReaderBase.SingleExpectedAnswer(Guid id) { return base.Single<IExpectedAnswer>(id); }
        IExpectedAnswer IBelriZoModelReaderBase.SingleOrDefaultExpectedAnswer(Guid id) { return base.SingleOrDefault<IExpectedAnswer>(id); }
        IExpectedAnswer IBelriZoModelReaderBase.NewExpectedAnswer() { return base.New<IExpectedAnswer>(); }
        IExpectedAnswer IBelriZoModelReader.ExpectedAnswerProxy(Guid id) { return base.GetProxy<IExpectedAnswer>(id); }
        /// <summary>
        /// Create, Update and Delete overload the same interface method names for every record
        /// type. The compiler picks the IExpectedAnswer overload from the static type of the
        /// argument, so a value typed only as a broader interface will not select this member.
        /// </summary>
        void IBelriZoModelWriterBase.Create(IExpectedAnswer entity) { base.Create(entity); }
        void IBelriZoModelWriterBase.Update(IExpectedAnswer entity) { base.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IExpectedAnswer entity) { base.Delete(entity); }
        void IBelriZoModelWriterBase.DeleteExpectedAnswerById(Guid id) { base.DeleteById<IExpectedAnswer>(id); }
        void IBelriZoModelWriter.Create(IExpectedAnswer entity, Guid id) { base.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IExpectedAnswer entity) { base.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IExpectedAnswer entity, Guid id) { base.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IExpectedAnswer entity) { base.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IExpectedAnswer entity) { base.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IExpectedAnswer entity) { base.SaveAndFlush(entity); }
        IExpectedAnswer IBelriZoModelWriter.Merge(IExpectedAnswer entity) { return base.Merge(entity); }
        /// <summary>
        /// MergeAndFlush combines Merge's returned reference with the flush form. As with Merge,
        /// the returned value is the one to keep using.
        /// </summary>
        IExpectedAnswer IBelriZoModelWriter.MergeAndFlush(IExpectedAnswer entity) { return base.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IExpectedAnswer entity) { base.DeleteAndFlush(entity); }
        void IBelriZoModelWriter.DeleteExpectedAnswerByIdAndFlush(Guid id) { base.DeleteByIdAndFlush<IExpectedAnswer>(id); }
        void IBelriZoModelWriter.LockExpectedAnswerTable() { base.Lock<IExpectedAnswer>(); }
        void IBelriZoModelWriter.LockExpectedAnswerTable(TableLockLevel lockLevel) { base.Lock<IExpectedAnswer>(lockLevel); }
        #endregion Expected Answer
        #region File Attachment
        /// <summary>
        /// The getter holds no field and calls base.Linq on every read, so each access of this
        /// property obtains its query from TypedWriter again.
        /// </summary>
        IQueryable<IFileAttachment> IBelriZoModelReaderBase.FileAttachments { get { return base.Linq<IFileAttachment>(); } }
        ICriteria IBelriZoModelReaderBase.FileAttachmentCriteriaQuery() { return base.Criteria<IFileAttachment>(); }
        IReadOnlyList<IFileAttachment> IBelriZoModelReaderBase.ListFileAttachments() { return base.List<IFileAttachment>(); }
        bool IBelriZoModelReaderBase.AnyFileAttachments() { return base.Any<IFileAttachment>(); }
        /// <summary>
        /// Any&lt;T&gt; yields a bool while Count&lt;T&gt; yields a long. A caller that only needs
        /// to know whether at least one attachment exists can use this member instead of comparing
        /// CountFileAttachments to zero.
        /// </summary>
        long IBelriZoModelReaderBase.CountFileAttachments() { return base.Count<IFileAttachment>(); }
        IFileAttachment IBelriZoModelReaderBase.SingleFileAttachment() { return base.Single<IFileAttachment>(); }
        IFileAttachment IBelriZoModelReaderBase.SingleFileAttachment(Guid id) { return base.Single<IFileAttachment>(id); }
        IFileAttachment IBelriZoModelReaderBase.SingleOrDefaultFileAttachment(Guid id) { return base.SingleOrDefault<IFileAttachment>(id); }
        IFileAttachment IBelriZoModelReaderBase.NewFileAttachment() { return base.New<IFileAttachment>(); }
        IFileAttachment IBelriZoModelReader.FileAttachmentProxy(Guid id) { return base.GetProxy<IFileAttachment>(id); }
        IEnumerable<long> IBelriZoModelReader.GetFileAttachmentRevisions(Guid id) { return base.GetRevisions<IFileAttachment>(id); }
        IFileAttachment IBelriZoModelReader.SingleFileAttachmentAtRevision(Guid id, long revision) { return base.SingleAtRevision<IFileAttachment>(id, revision); }
        /// <summary>
        /// entitiesOnly and includeDeleted keep their positions when forwarded. Swapping the two
        /// booleans at a call site compiles without complaint, because both are bool.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfFileAttachments(bool entitiesOnly, bool includeDeleted) { return base.QueryRevisionsOfType<IFileAttachment>(entitiesOnly, includeDeleted); }
        IAuditQuery IBelriZoModelReader.QueryFileAttachmentsAtRevision(long revision, bool includeUnchanged) { return base.QueryTypeAtRevision<IFileAttachment>(revision, includeUnchanged); }
        void IBelriZoModelWriterBase.Create(IFileAttachment entity) { base.Create(entity); }
        void IBelriZoModelWriterBase.Update(IFileAttachment entity) { base.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IFileAttachment entity) { base.Delete(entity); }
        void IBelriZoModelWriterBase.DeleteFileAttachmentById(Guid id) { base.DeleteById<IFileAttachment>(id); }
        void IBelriZoModelWriter.Create(IFileAttachment entity, Guid id) { base.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachment entity) { base.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachment entity, Guid id) { base.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IFileAttachment entity) { base.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IFileAttachment entity) { base.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IFileAttachment entity) { base.SaveAndFlush(entity); }
        IFileAttachment IBelriZoModelWriter.Merge(IFileAttachment entity) { return base.Merge(entity); }
        IFileAttachment IBelriZoModelWriter.MergeAndFlush(IFileAttachment entity) { return base.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IFileAttachment entity) { base.DeleteAndFlush(entity); }
        void IBelriZoModelWriter.DeleteFileAttachmentByIdAndFlush(Guid id) { base.DeleteByIdAndFlush<IFileAttachment>(id); }
        void IBelriZoModelWriter.LockFileAttachmentTable() { base.Lock<IFileAttachment>(); }
        void IBelriZoModelWriter.LockFileAttachmentTable(TableLockLevel lockLevel) { base.Lock<IFileAttachment>(lockLevel); }
        #endregion File Attachment
        #region File Attachment Data
        /// <summary>
        /// The property name must match the one declared on IBelriZoModelReaderBase exactly,
        /// because an explicit implementation binds by member name and signature. Renaming it here
        /// alone stops the class from compiling.
        /// </summary>
        IQueryable<IFileAttachmentData> IBelriZoModelReaderBase.FileAttachmentDatas { get { return base.Linq<IFileAttachmentData>(); } }
        ICriteria IBelriZoModelReaderBase.FileAttachmentDataCriteriaQuery() { return base.Criteria<IFileAttachmentData>(); }
        IReadOnlyList<IFileAttachmentData> IBelriZoModelReaderBase.ListFileAttachmentDatas() { return base.List<IFileAttachmentData>(); }
        bool IBelriZoModelReaderBase.AnyFileAttachmentDatas() { return base.Any<IFileAttachmentData>(); }
        long IBelriZoModelReaderBase.CountFileAttachmentDatas() { return base.Count<IFileAttachmentData>(); }
        IFileAttachmentData IBelriZoModelReaderBase.SingleFileAttachmentData() { return base.Single<IFileAttachmentData>(); }
        IFileAttachmentData IBelriZoModelReaderBase.SingleFileAttachmentData(Guid id) { return base.Single<IFileAttachmentData>(id); }
        /// <summary>
        /// Returns whatever SingleOrDefault&lt;IFileAttachmentData&gt; gives for the id. Callers
        /// should allow for the absent case that the name suggests, since this member adds no check
        /// of its own.
        /// </summary>
        IFileAttachmentData IBelriZoModelReaderBase.SingleOrDefaultFileAttachmentData(Guid id) { return base.SingleOrDefault<IFileAttachmentData>(id); }
        IFileAttachmentData IBelriZoModelReaderBase.NewFileAttachmentData() { return base.New<IFileAttachmentData>(); }
        IFileAttachmentData IBelriZoModelReader.FileAttachmentDataProxy(Guid id) { return base.GetProxy<IFileAttachmentData>(id); }
        void IBelriZoModelWriterBase.Create(IFileAttachmentData entity) { base.Create(entity); }
        void IBelriZoModelWriterBase.Update(IFileAttachmentData entity) { base.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IFileAttachmentData entity) { base.Delete(entity); }
        void IBelriZoModelWriterBase.DeleteFileAttachmentDataById(Guid id) { base.DeleteById<IFileAttachmentData>(id); }
        void IBelriZoModelWriter.Create(IFileAttachmentData entity, Guid id) { base.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachmentData entity) { base.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachmentData entity, Guid id) { base.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IFileAttachmentData entity) { base.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IFileAttachmentData entity) { base.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IFileAttachmentData entity) { base.SaveAndFlush(entity); }
        IFileAttachmentData IBelriZoModelWriter.Merge(IFileAttachmentData entity) { return base.Merge(entity); }
        IFileAttachmentData IBelriZoModelWriter.MergeAndFlush(IFileAttachmentData entity) { return base.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IFileAttachmentData entity) { base.DeleteAndFlush(entity); }
        void IBelriZoModelWriter.DeleteFileAttachmentDataByIdAndFlush(Guid id) { base.DeleteByIdAndFlush<IFileAttachmentData>(id); }
        void IBelriZoModelWriter.LockFileAttachmentDataTable() { base.Lock<IFileAttachmentData>(); }
        void IBelriZoModelWriter.LockFileAttachmentDataTable(TableLockLevel lockLevel) { base.Lock<IFileAttachmentData>(lockLevel); }
        #endregion File Attachment Data
        #region Install
        /// <summary>
        /// Returns IQueryable&lt;IInstall&gt;, so LINQ operators such as Where and OrderBy that the
        /// caller chains on are composed into this query before it is enumerated.
        /// </summary>
        IQueryable<IInstall> IBelriZoModelReaderBase.Installs { get { return base.Linq<IInstall>(); } }
        ICriteria IBelriZoModelReaderBase.InstallCriteriaQuery() { return base.Criteria<IInstall>(); }
        IReadOnlyList<IInstall> IBelriZoModelReaderBase.ListInstalls() { return base.List<IInstall>(); }
        bool IBelriZoModelReaderBase.AnyInstalls() { return base.Any<IInstall>(); }
        long IBelriZoModelReaderBase.CountInstalls() { return base.Count<IInstall>(); }
        /// <summary>
        /// Nothing here narrows the set of installs, so the choice of record, or the failure when
        /// several are stored, rests entirely on Single&lt;IInstall&gt;().
        /// </summary>
        IInstall IBelriZoModelReaderBase.SingleInstall() { return base.Single<IInstall>(); }
        IInstall IBelriZoModelReaderBase.SingleInstall(Guid id) { return base.Single<IInstall>(id); }
        IInstall IBelriZoModelReaderBase.SingleOrDefaultInstall(Guid id) { return base.SingleOrDefault<IInstall>(id); }
        IInstall IBelriZoModelReaderBase.NewInstall() { return base.New<IInstall>(); }
        IInstall IBelriZoModelReader.InstallProxy(Guid id) { return base.GetProxy<IInstall>(id); }
        IEnumerable<long> IBelriZoModelReader.GetInstallRevisions(Guid id) { return base.GetRevisions<IInstall>(id); }
        IInstall IBelriZoModelReader.SingleInstallAtRevision(Guid id, long revision) { return base.SingleAtRevision<IInstall>(id, revision); }
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfInstalls(bool entitiesOnly, bool includeDeleted) { return base.QueryRevisionsOfType<IInstall>(entitiesOnly, includeDeleted); }
        /// <summary>
        /// includeUnchanged is forwarded as given. For example, QueryInstallsAtRevision(5, false)
        /// calls QueryTypeAtRevision&lt;IInstall&gt;(5, false).
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryInstallsAtRevision(long revision, bool includeUnchanged) { return base.QueryTypeAtRevision<IInstall>(revision, includeUnchanged); }
        void IBelriZoModelWriterBase.Create(IInstall entity) { base.Create(entity); }
        void IBelriZoModelWriterBase.Update(IInstall entity) { base.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IInstall entity) { base.Delete(entity); }
        void IBelriZoModelWriterBase.DeleteInstallById(Guid id) { base.DeleteById<IInstall>(id); }
        void IBelriZoModelWriter.Create(IInstall entity, Guid id) { base.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IInstall entity) { base.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IInstall entity, Guid id) { base.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IInstall entity) { base.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IInstall entity) { base.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IInstall entity) { base.SaveAndFlush(entity); }
        IInstall IBelriZoModelWriter.Merge(IInstall entity) { return base.Merge(entity); }
        IInstall IBelriZoModelWriter.MergeAndFlush(IInstall entity) { return base.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IInstall entity) { base.DeleteAndFlush(entity); }
        void IBelriZoModelWriter.DeleteInstallByIdAndFlush(Guid id) { base.DeleteByIdAndFlush<IInstall>(id); }
        void IBelriZoModelWriter.LockInstallTable() { base.Lock<IInstall>(); }
        void IBelriZoModelWriter.LockInstallTable(TableLockLevel lockLevel) { base.Lock<IInstall>(lockLevel); }
        #endregion Install
        #region IpFilteringPolicy
        IQueryable<IIpFilteringPolicy> IBelriZoModelReaderBase.IpFilteringPolicies { get { return base.Linq<IIpFilteringPolicy>(); } }
        ICriteria IBelriZoModelReaderBase.IpFilteringPolicyCriteriaQuery() { return base.Criteria<IIpFilteringPolicy>(); }
        IReadOnlyList<IIpFilteringPolicy> IBelriZoModelReaderBase.ListIpFilteringPolicies() { return base.List<IIpFilteringPolicy>(); }
        bool IBelriZoModelReaderBase.AnyIpFilteringPolicies() { return base.Any<IIpFilteringPolicy>(); }
        /// <summary>
        /// Counting runs through Count&lt;IIpFilteringPolicy&gt; with no condition, so the result
        /// covers every stored policy that TypedWriter counts, not a filtered subset.
        /// </summary>
        long IBelriZoModelReaderBase.CountIpFilteringPolicies() { return base.Count<IIpFilteringPolicy>(); }
        IIpFilteringPolicy IBelriZoModelReaderBase.SingleIpFilteringPolicy() { return base.Single<IIpFilteringPolicy>(); }
        IIpFilteringPolicy IBelriZoModelReaderBase.SingleIpFilteringPolicy(Guid id) { return base.Single<IIpFilteringPolicy>(id); }
        IIpFilteringPolicy IBelriZoModelReaderBase.SingleOrDefaultIpFilteringPolicy(Guid id) { return base.SingleOrDefault<IIpFilteringPolicy>(id); }
        IIpFilteringPolicy IBelriZoModelReaderBase.NewIpFilteringPolicy() { return base.New<IIpFilteringPolicy>(); }
        IIpFilteringPolicy IBelriZoModelReader.IpFilteringPolicyProxy(Guid id) { return base.GetProxy<IIpFilteringPolicy>(id); }
        IEnumerable<long> IBelriZoModelReader.GetIpFilteringPolicyRevisions(Guid id) { return base.GetRevisions<IIpFilteringPolicy>(id); }
        IIpFilteringPolicy IBelriZoModelReader.SingleIpFilteringPolicyAtRevision(Guid id, long revision) { return base.SingleAtRevision<IIpFilteringPolicy>(id, revision); }
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfIpFilteringPolicies(bool entitiesOnly, bool includeDeleted) { return base.QueryRevisionsOfType<IIpFilteringPolicy>(entitiesOnly, includeDeleted); }
        IAuditQuery IBelriZoModelReader.QueryIpFilteringPoliciesAtRevision(long revision, bool includeUnchanged) { return base.QueryTypeAtRevision<IIpFilteringPolicy>(revision, includeUnchanged); }
        void IBelriZoModelWriterBase.Create(IIpFilteringPolicy entity) { base.Create(entity); }
        void IBelriZoModelWriterBase.Update(IIpFilteringPolicy entity) { base.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IIpFilteringPolicy entity) { base.Delete(entity); }
        /// <summary>
        /// DeleteIpFilteringPolicyById and DeleteIpFilteringPolicyByIdAndFlush differ only in which
        /// TypedWriter method they reach. Both spell out IIpFilteringPolicy as the type argument.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteIpFilteringPolicyById(Guid id) { base.DeleteById<IIpFilteringPolicy>(id); }
        void IBelriZoModelWriter.Create(IIpFilteringPolicy entity, Guid id) { base.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IIpFilteringPolicy entity) { base.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IIpFilteringPolicy entity, Guid id) { base.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IIpFilteringPolicy entity) { base.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IIpFilteringPolicy entity) { base.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IIpFilteringPolicy entity) { base.SaveAndFlush(entity); }
        /// <summary>
        /// The returned IIpFilteringPolicy comes from TypedWriter.Merge, not from the argument.
        /// Code that changes the policy afterwards should use the returned reference.
        /// </summary>
        IIpFilteringPolicy IBelriZoModelWriter.Merge(IIpFilteringPolicy entity) { return base.Merge(entity); }
        IIpFilteringPolicy IBelriZoModelWriter.MergeAndFlush(IIpFilteringPolicy entity) { return base.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IIpFilteringPolicy entity) { base.DeleteAndFlush(entity); }
        void IBelriZoModelWriter.DeleteIpFilteringPolicyByIdAndFlush(Guid id) { base.DeleteByIdAndFlush<IIpFilteringPolicy>(id); }
        /// <summary>
        /// The table lock is requested for the IIpFilteringPolicy type only. Locking several record
        /// types takes one call per type, in whatever order the caller chooses.
        /// </summary>
        void IBelriZoModelWriter.LockIpFilteringPolicyTable() { base.Lock<IIpFilteringPolicy>(); }
        void IBelriZoModelWriter.LockIpFilteringPolicyTable(TableLockLevel lockLevel) { base.Lock<IIpFilteringPolicy>(lockLevel); }
        #endregion IpFilteringPolicy
        #region ILoggingFilter
        /// <summary>
        /// As in the other regions, the getter calls base.Linq on every read. Code that needs the
        /// same query object twice should keep the returned IQueryable in a variable.
        /// </summary>
        IQueryable<ILoggingFilter> IBelriZoModelReaderBase.LoggingFilters { get { return base.Linq<ILoggingFilter>(); } }
        ICriteria IBelriZoModelReaderBase.LoggingFilterCriteriaQuery() { return base.Criteria<ILoggingFilter>(); }
        IReadOnlyList<ILoggingFilter> IBelriZoModelReaderBase.ListLoggingFilters() { return base.List<ILoggingFilter>(); }
        bool IBelriZoModelReaderBase.AnyLoggingFilters() { return base.Any<ILoggingFilter>(); }
        long IBelriZoModelReaderBase.CountLoggingFilters() { return base.Count<ILoggingFilter>(); }
        ILoggingFilter IBelriZoModelReaderBase.SingleLoggingFilter() { return base.Single<ILoggingFilter>(); }
        ILoggingFilter IBelriZoModelReaderBase.SingleLoggingFilter(Guid id) { return base.Single<ILoggingFilter>(id); }
        ILoggingFilter IBelriZoModelReaderBase.SingleOrDefaultLoggingFilter(Guid id) { return base.SingleOrDefault<ILoggingFilter>(id); }
        ILoggingFilter IBelriZoModelReaderBase.NewLoggingFilter() { return base.New<ILoggingFilter>(); }
        /// <summary>
        /// Forwards the id to GetProxy&lt;ILoggingFilter&gt; unchanged. It is declared on
        /// IBelriZoModelReader, not on the base reader interface.
        /// </summary>
        ILoggingFilter IBelriZoModelReader.LoggingFilterProxy(Guid id) { return base.GetProxy<ILoggingFilter>(id); }
        /// <summary>
        /// Revision numbers for a logging filter are returned as an IEnumerable&lt;long&gt;. Each
        /// value fits the revision parameter of SingleLoggingFilterAtRevision below.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetLoggingFilterRevisions(Guid id) { return base.GetRevisions<ILoggingFilter>(id); }
        /// <summary>
        /// The id and revision go through unchanged. For example, SingleLoggingFilterAtRevision(id,
        /// 3) calls SingleAtRevision&lt;ILoggingFilter&gt;(id, 3).
        /// </summary>
        ILoggingFilter IBelriZoModelReader.SingleLoggingFilterAtRevision(Guid id, long revision) { return base.SingleAtRevision<ILoggingFilter>(id, revision); }
        #endregion ILoggingFilter
    }
}
