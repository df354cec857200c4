/*
 * Forwards reads and writes for each BelriZo model entity type to the _repo member, with one block
 * of explicit interface members per entity. Most members make a single call into _repo.
 * Delete-by-id fetches the entity with Single before deleting it, and its AndFlush form then calls
 * Flush. Single-by-id falls back to New when no row matches, and List results are wrapped
 * read-only. Audit revision members throw NotImplementedException instead of querying. Because
 * every member is an explicit implementation, callers reach it only through a reference typed as
 * the interface that declares it, never through the class type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MelveTec;
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
    {
        /// <summary>
        /// Delete, Create and Update are overloaded once per entity type. The compiler picks the
        /// overload from the argument's static type, so an argument typed more broadly than
        /// IEmailSettings will not select this one.
        /// </summary>
        void IBelriZoModelWriterBase.Delete(IEmailSettings entity) { _repo.Delete(entity); }
        /// <summary>
        /// Loads the entity with Single&lt;IEmailSettings&gt;(id) and passes that result straight
        /// to Delete, with no check in between. What happens for an unknown id is decided by
        /// _repo.Single, not here.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteEmailSettingsById(Guid id) { var e = _repo.Single<IEmailSettings>(id); _repo.Delete(e); }
        /// <summary>
        /// Unlike the base Create(entity) overloads, this one hands _repo a caller-chosen id along
        /// with the entity.
        /// </summary>
        void IBelriZoModelWriter.Create(IEmailSettings entity, Guid id) { _repo.Create(entity, id); }
        /// <summary>
        /// The AndFlush variants go to _repo's own combined methods rather than calling the plain
        /// method followed by Flush here.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IEmailSettings entity) { _repo.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IEmailSettings entity, Guid id) { _repo.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IEmailSettings entity) { _repo.UpdateAndFlush(entity); }
        /// <summary>
        /// Save, Create and Update each map to the matching _repo method. This writer adds no logic
        /// to choose between them.
        /// </summary>
        void IBelriZoModelWriter.Save(IEmailSettings entity) { _repo.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IEmailSettings entity) { _repo.SaveAndFlush(entity); }
        /// <summary>
        /// Returns the object _repo.Merge gives back, not the argument. Code that keeps using the
        /// argument after merging does not hold that returned instance.
        /// </summary>
        IEmailSettings IBelriZoModelWriter.Merge(IEmailSettings entity) { return _repo.Merge(entity); }
        IEmailSettings IBelriZoModelWriter.MergeAndFlush(IEmailSettings entity) { return _repo.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IEmailSettings entity) { _repo.DeleteAndFlush(entity); }
        /// <summary>
        /// The order is Single, then Delete, then Flush, so the flush runs after the removal has
        /// been handed to _repo. If Single throws, neither Delete nor Flush runs.
        /// </summary>
        void IBelriZoModelWriter.DeleteEmailSettingsByIdAndFlush(Guid id) { var e = _repo.Single<IEmailSettings>(id); _repo.Delete(e); _repo.Flush(); }
        /// <summary>
        /// The no-argument lock leaves the lock level to _repo.Lock&lt;IEmailSettings&gt;(). The
        /// overload below passes a caller-chosen TableLockLevel instead.
        /// </summary>
        void IBelriZoModelWriter.LockEmailSettingsTable() { _repo.Lock<IEmailSettings>(); }
        void IBelriZoModelWriter.LockEmailSettingsTable(TableLockLevel lockLevel) { _repo.Lock<IEmailSettings>(lockLevel); }
        /// <summary>
        /// Each read of this property calls _repo.Linq&lt;IErrorLog&gt;() again. Callers can chain
        /// further LINQ operators onto the IQueryable it returns.
        /// </summary>
        System.Linq.IQueryable<IErrorLog> IBelriZoModelReaderBase.ErrorLogs { get { return _repo.Linq<IErrorLog>(); } }
        /// <summary>
        /// Offers the same ErrorLog entities through NHibernate's ICriteria API, for callers that
        /// build queries that way instead of with LINQ.
        /// </summary>
        NHibernate.ICriteria IBelriZoModelReaderBase.ErrorLogCriteriaQuery() { return _repo.Criteria<IErrorLog>(); }
        /// <summary>
        /// ReadOnlyCollection wraps the list _repo returns without copying it. It blocks writes
        /// through the returned reference, and its constructor throws ArgumentNullException if
        /// given a null list.
        /// </summary>
        IReadOnlyList<IErrorLog> IBelriZoModelReaderBase.ListErrorLogs() { return new ReadOnlyCollection<IErrorLog>(_repo.List<IErrorLog>()); }
        bool IBelriZoModelReaderBase.AnyErrorLogs() { return _repo.Any<IErrorLog>(); }
        /// <summary>
        /// The count comes back as a long, matching the interface, so callers must not assume it
        /// fits in an int.
        /// </summary>
        long IBelriZoModelReaderBase.CountErrorLogs() { return _repo.Count<IErrorLog>(); }
        /// <summary>
        /// The no-argument Single passes no id or filter, so the choice of row is left entirely to
        /// _repo.Single&lt;IErrorLog&gt;().
        /// </summary>
        IErrorLog IBelriZoModelReaderBase.SingleErrorLog() { return _repo.Single<IErrorLog>(); }
        /// <summary>
        /// Never yields null unless New does. For example, an id with no row makes SingleOrDefault
        /// return null, and ?? then returns _repo.New&lt;IErrorLog&gt;(), so the caller cannot tell
        /// a stored row from a fresh one.
        /// </summary>
        IErrorLog IBelriZoModelReaderBase.SingleErrorLog(Guid id) { return _repo.SingleOrDefault<IErrorLog>(id) ?? _repo.New<IErrorLog>(); }
        /// <summary>
        /// Returns SingleOrDefault's result unchanged, including null, so use this overload when
        /// the caller must know whether the id exists.
        /// </summary>
        IErrorLog IBelriZoModelReaderBase.SingleOrDefaultErrorLog(Guid id) { return _repo.SingleOrDefault<IErrorLog>(id); }
        IErrorLog IBelriZoModelReaderBase.NewErrorLog() { return _repo.New<IErrorLog>(); }
        /// <summary>
        /// Returns whatever _repo.GetProxy produces for the id. This method does no lookup or
        /// existence check of its own.
        /// </summary>
        IErrorLog IBelriZoModelReader.ErrorLogProxy(Guid id) { return _repo.GetProxy<IErrorLog>(id); }
        /// <summary>
        /// This and the next three ErrorLog revision members always throw NotImplementedException
        /// with the same message. No revision history is reachable through this writer.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetErrorLogRevisions(System.Guid id) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        IErrorLog IBelriZoModelReader.SingleErrorLogAtRevision(System.Guid id, long revision) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfErrorLogs(bool entitiesOnly, bool includeDeleted) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryErrorLogsAtRevision(long revision, bool includeUnchanged) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        /// <summary>
        /// The base writer's Create takes no id. Only the IBelriZoModelWriter overload further down
        /// lets the caller fix the id.
        /// </summary>
        void IBelriZoModelWriterBase.Create(IErrorLog entity) { _repo.Create(entity); }
        void IBelriZoModelWriterBase.Update(IErrorLog entity) { _repo.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IErrorLog entity) { _repo.Delete(entity); }
        /// <summary>
        /// Same fetch-then-delete pattern as the other delete-by-id members. A lookup failure in
        /// Single propagates before Delete is called.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteErrorLogById(Guid id) { var e = _repo.Single<IErrorLog>(id); _repo.Delete(e); }
        void IBelriZoModelWriter.Create(IErrorLog entity, Guid id) { _repo.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IErrorLog entity) { _repo.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IErrorLog entity, Guid id) { _repo.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IErrorLog entity) { _repo.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IErrorLog entity) { _repo.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IErrorLog entity) { _repo.SaveAndFlush(entity); }
        IErrorLog IBelriZoModelWriter.Merge(IErrorLog entity) { return _repo.Merge(entity); }
        /// <summary>
        /// Like Merge, it returns _repo's result rather than the argument.
        /// </summary>
        IErrorLog IBelriZoModelWriter.MergeAndFlush(IErrorLog entity) { return _repo.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IErrorLog entity) { _repo.DeleteAndFlush(entity); }
        /// <summary>
        /// Flush is called only after Delete returns, so an exception from Delete skips the flush.
        /// </summary>
        void IBelriZoModelWriter.DeleteErrorLogByIdAndFlush(Guid id) { var e = _repo.Single<IErrorLog>(id); _repo.Delete(e); _repo.Flush(); }
        void IBelriZoModelWriter.LockErrorLogTable() { _repo.Lock<IErrorLog>(); }
        /// <summary>
        /// The lock level comes from the caller unchanged; this method adds no default or
        /// validation.
        /// </summary>
        void IBelriZoModelWriter.LockErrorLogTable(TableLockLevel lockLevel) { _repo.Lock<IErrorLog>(lockLevel); }
        /// <summary>
        /// ExpectedAnswer members follow the same delegation pattern as the blocks above. The
        /// property is rebuilt from _repo on every access.
        /// </summary>
        System.Linq.IQueryable<IExpectedAnswer> IBelriZoModelReaderBase.ExpectedAnswers { get { return _repo.Linq<IExpectedAnswer>(); } }
        NHibernate.ICriteria IBelriZoModelReaderBase.ExpectedAnswerCriteriaQuery() { return _repo.Criteria<IExpectedAnswer>(); }
        /// <summary>
        /// The returned collection is a read-only view over _repo's list, not a copy.
        /// </summary>
        IReadOnlyList<IExpectedAnswer> IBelriZoModelReaderBase.ListExpectedAnswers() { return new ReadOnlyCollection<IExpectedAnswer>(_repo.List<IExpectedAnswer>()); }
        bool IBelriZoModelReaderBase.AnyExpectedAnswers() { return _repo.Any<IExpectedAnswer>(); }
        long IBelriZoModelReaderBase.CountExpectedAnswers() { return _repo.Count<IExpectedAnswer>(); }
        IExpectedAnswer IBelriZoModelReaderBase.SingleExpectedAnswer() { return _repo.Single<IExpectedAnswer>(); }
        /// <summary>
        /// Falls back to _repo.New&lt;IExpectedAnswer&gt;() when no row has the id, so a non-null
        /// result does not prove the row exists.
        /// </summary>
        IExpectedAnswer IBelriZoModelReaderBase.SingleExpectedAnswer(Guid id) { return _repo.SingleOrDefault<IExpectedAnswer>(id) ?? _repo.New<IExpectedAnswer>(); }
        IExpectedAnswer IBelriZoModelReaderBase.SingleOrDefaultExpectedAnswer(Guid id) { return _repo.SingleOrDefault<IExpectedAnswer>(id); }
        /// <summary>
        /// NewExpectedAnswer and the fallback in SingleExpectedAnswer(id) call the same
        /// _repo.New&lt;IExpectedAnswer&gt;().
        /// </summary>
        IExpectedAnswer IBelriZoModelReaderBase.NewExpectedAnswer() { return _repo.New<IExpectedAnswer>(); }
        IExpectedAnswer IBelriZoModelReader.ExpectedAnswerProxy(Guid id) { return _repo.GetProxy<IExpectedAnswer>(id); }
        void IBelriZoModelWriterBase.Create(IExpectedAnswer entity) { _repo.Create(entity); }
        void IBelriZoModelWriterBase.Update(IExpectedAnswer entity) { _repo.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IExpectedAnswer entity) { _repo.Delete(entity); }
        /// <summary>
        /// Fetches the entity first because Delete takes an entity, not an id. The id is only used
        /// for the lookup.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteExpectedAnswerById(Guid id) { var e = _repo.Single<IExpectedAnswer>(id); _repo.Delete(e); }
        void IBelriZoModelWriter.Create(IExpectedAnswer entity, Guid id) { _repo.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IExpectedAnswer entity) { _repo.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IExpectedAnswer entity, Guid id) { _repo.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IExpectedAnswer entity) { _repo.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IExpectedAnswer entity) { _repo.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IExpectedAnswer entity) { _repo.SaveAndFlush(entity); }
        IExpectedAnswer IBelriZoModelWriter.Merge(IExpectedAnswer entity) { return _repo.Merge(entity); }
        IExpectedAnswer IBelriZoModelWriter.MergeAndFlush(IExpectedAnswer entity) { return _repo.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IExpectedAnswer entity) { _repo.DeleteAndFlush(entity); }
        /// <summary>
        /// Delete then Flush, after the Single lookup. Any exception stops the sequence at that
        /// step.
        /// </summary>
        void IBelriZoModelWriter.DeleteExpectedAnswerByIdAndFlush(Guid id) { var e = _repo.Single<IExpectedAnswer>(id); _repo.Delete(e); _repo.Flush(); }
        void IBelriZoModelWriter.LockExpectedAnswerTable() { _repo.Lock<IExpectedAnswer>(); }
        /// <summary>
        /// Picks the lock level from the argument instead of _repo's default.
        /// </summary>
        void IBelriZoModelWriter.LockExpectedAnswerTable(TableLockLevel lockLevel) { _repo.Lock<IExpectedAnswer>(lockLevel); }
        /// <summary>
        /// The FileAttachment block mirrors the others. Queries built on this IQueryable target the
        /// IFileAttachment set.
        /// </summary>
        System.Linq.IQueryable<IFileAttachment> IBelriZoModelReaderBase.FileAttachments { get { return _repo.Linq<IFileAttachment>(); } }
        NHibernate.ICriteria IBelriZoModelReaderBase.FileAttachmentCriteriaQuery() { return _repo.Criteria<IFileAttachment>(); }
        IReadOnlyList<IFileAttachment> IBelriZoModelReaderBase.ListFileAttachments() { return new ReadOnlyCollection<IFileAttachment>(_repo.List<IFileAttachment>()); }
        bool IBelriZoModelReaderBase.AnyFileAttachments() { return _repo.Any<IFileAttachment>(); }
        long IBelriZoModelReaderBase.CountFileAttachments() { return _repo.Count<IFileAttachment>(); }
        IFileAttachment IBelriZoModelReaderBase.SingleFileAttachment() { return _repo.Single<IFileAttachment>(); }
        /// <summary>
        /// Example: an id that matches nothing returns a fresh _repo.New&lt;IFileAttachment&gt;()
        /// object rather than null.
        /// </summary>
        IFileAttachment IBelriZoModelReaderBase.SingleFileAttachment(Guid id) { return _repo.SingleOrDefault<IFileAttachment>(id) ?? _repo.New<IFileAttachment>(); }
        IFileAttachment IBelriZoModelReaderBase.SingleOrDefaultFileAttachment(Guid id) { return _repo.SingleOrDefault<IFileAttachment>(id); }
        IFileAttachment IBelriZoModelReaderBase.NewFileAttachment() { return _repo.New<IFileAttachment>(); }
        IFileAttachment IBelriZoModelReader.FileAttachmentProxy(Guid id) { return _repo.GetProxy<IFileAttachment>(id); }
        /// <summary>
        /// Like the ErrorLog and Install revision members, these four FileAttachment members always
        /// throw NotImplementedException.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetFileAttachmentRevisions(System.Guid id) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        IFileAttachment IBelriZoModelReader.SingleFileAttachmentAtRevision(System.Guid id, long revision) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfFileAttachments(bool entitiesOnly, bool includeDeleted) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryFileAttachmentsAtRevision(long revision, bool includeUnchanged) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        void IBelriZoModelWriterBase.Create(IFileAttachment entity) { _repo.Create(entity); }
        void IBelriZoModelWriterBase.Update(IFileAttachment entity) { _repo.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IFileAttachment entity) { _repo.Delete(entity); }
        /// <summary>
        /// Single must return an entity that Delete accepts. This method passes the lookup result
        /// through as is.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteFileAttachmentById(Guid id) { var e = _repo.Single<IFileAttachment>(id); _repo.Delete(e); }
        void IBelriZoModelWriter.Create(IFileAttachment entity, Guid id) { _repo.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachment entity) { _repo.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachment entity, Guid id) { _repo.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IFileAttachment entity) { _repo.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IFileAttachment entity) { _repo.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IFileAttachment entity) { _repo.SaveAndFlush(entity); }
        IFileAttachment IBelriZoModelWriter.Merge(IFileAttachment entity) { return _repo.Merge(entity); }
        /// <summary>
        /// Returns the merged instance from _repo, so callers should continue with the returned
        /// object.
        /// </summary>
        IFileAttachment IBelriZoModelWriter.MergeAndFlush(IFileAttachment entity) { return _repo.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IFileAttachment entity) { _repo.DeleteAndFlush(entity); }
        /// <summary>
        /// Lookup, delete and flush run in sequence on the same _repo. An exception in any step
        /// skips the rest.
        /// </summary>
        void IBelriZoModelWriter.DeleteFileAttachmentByIdAndFlush(Guid id) { var e = _repo.Single<IFileAttachment>(id); _repo.Delete(e); _repo.Flush(); }
        /// <summary>
        /// With no argument, the lock level is whatever _repo.Lock&lt;IFileAttachment&gt;() uses.
        /// </summary>
        void IBelriZoModelWriter.LockFileAttachmentTable() { _repo.Lock<IFileAttachment>(); }
        void IBelriZoModelWriter.LockFileAttachmentTable(TableLockLevel lockLevel) { _repo.Lock<IFileAttachment>(lockLevel); }
        /// <summary>
        /// IFileAttachmentData gets its own query property, separate from FileAttachments, served
        /// by _repo.Linq&lt;IFileAttachmentData&gt;().
        /// </summary>
        System.Linq.IQueryable<IFileAttachmentData> IBelriZoModelReaderBase.FileAttachmentDatas { get { return _repo.Linq<IFileAttachmentData>(); } }
        NHibernate.ICriteria IBelriZoModelReaderBase.FileAttachmentDataCriteriaQuery() { return _repo.Criteria<IFileAttachmentData>(); }
        /// <summary>
        /// Same read-only wrapping as the other List members. Writes through the returned
        /// IReadOnlyList are not possible.
        /// </summary>
        IReadOnlyList<IFileAttachmentData> IBelriZoModelReaderBase.ListFileAttachmentDatas() { return new ReadOnlyCollection<IFileAttachmentData>(_repo.List<IFileAttachmentData>()); }
        bool IBelriZoModelReaderBase.AnyFileAttachmentDatas() { return _repo.Any<IFileAttachmentData>(); }
        long IBelriZoModelReaderBase.CountFileAttachmentDatas() { return _repo.Count<IFileAttachmentData>(); }
        IFileAttachmentData IBelriZoModelReaderBase.SingleFileAttachmentData() { return _repo.Single<IFileAttachmentData>(); }
        /// <summary>
        /// Returns the stored row if present, otherwise the result of
        /// _repo.New&lt;IFileAttachmentData&gt;(). SingleOrDefaultFileAttachmentData is the variant
        /// that keeps null.
        /// </summary>
        IFileAttachmentData IBelriZoModelReaderBase.SingleFileAttachmentData(Guid id) { return _repo.SingleOrDefault<IFileAttachmentData>(id) ?? _repo.New<IFileAttachmentData>(); }
        IFileAttachmentData IBelriZoModelReaderBase.SingleOrDefaultFileAttachmentData(Guid id) { return _repo.SingleOrDefault<IFileAttachmentData>(id); }
        IFileAttachmentData IBelriZoModelReaderBase.NewFileAttachmentData() { return _repo.New<IFileAttachmentData>(); }
        IFileAttachmentData IBelriZoModelReader.FileAttachmentDataProxy(Guid id) { return _repo.GetProxy<IFileAttachmentData>(id); }
        void IBelriZoModelWriterBase.Create(IFileAttachmentData entity) { _repo.Create(entity); }
        void IBelriZoModelWriterBase.Update(IFileAttachmentData entity) { _repo.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IFileAttachmentData entity) { _repo.Delete(entity); }
        /// <summary>
        /// Deletes the instance returned by Single&lt;IFileAttachmentData&gt;(id), not one built
        /// from the id.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteFileAttachmentDataById(Guid id) { var e = _repo.Single<IFileAttachmentData>(id); _repo.Delete(e); }
        void IBelriZoModelWriter.Create(IFileAttachmentData entity, Guid id) { _repo.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachmentData entity) { _repo.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IFileAttachmentData entity, Guid id) { _repo.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IFileAttachmentData entity) { _repo.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IFileAttachmentData entity) { _repo.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IFileAttachmentData entity) { _repo.SaveAndFlush(entity); }
        IFileAttachmentData IBelriZoModelWriter.Merge(IFileAttachmentData entity) { return _repo.Merge(entity); }
        IFileAttachmentData IBelriZoModelWriter.MergeAndFlush(IFileAttachmentData entity) { return _repo.MergeAndFlush(entity); }
        void IBelriZoModelWriter.DeleteAndFlush(IFileAttachmentData entity) { _repo.DeleteAndFlush(entity); }
        /// <summary>
        /// The flush follows the delete so that it runs after the removal has been handed to _repo.
        /// </summary>
        void IBelriZoModelWriter.DeleteFileAttachmentDataByIdAndFlush(Guid id) { var e = _repo.Single<IFileAttachmentData>(id); _repo.Delete(e); _repo.Flush(); }
        /// <summary>
        /// Both lock overloads go to _repo.Lock for IFileAttachmentData and differ only in whether
        /// a TableLockLevel is passed.
        /// </summary>
        void IBelriZoModelWriter.LockFileAttachmentDataTable() { _repo.Lock<IFileAttachmentData>(); }
        void IBelriZoModelWriter.LockFileAttachmentDataTable(TableLockLevel lockLevel) { _repo.Lock<IFileAttachmentData>(lockLevel); }
        /// <summary>
        /// Install queries start here. Like every collection property in this class, it returns a
        /// fresh IQueryable from _repo on each get.
        /// </summary>
        System.Linq.IQueryable<IInstall> IBelriZoModelReaderBase.Installs { get { return _repo.Linq<IInstall>(); } }
        NHibernate.ICriteria IBelriZoModelReaderBase.InstallCriteriaQuery() { return _repo.Criteria<IInstall>(); }
        IReadOnlyList<IInstall> IBelriZoModelReaderBase.ListInstalls() { return new ReadOnlyCollection<IInstall>(_repo.List<IInstall>()); }
        bool IBelriZoModelReaderBase.AnyInstalls() { return _repo.Any<IInstall>(); }
        long IBelriZoModelReaderBase.CountInstalls() { return _repo.Count<IInstall>(); }
        IInstall IBelriZoModelReaderBase.SingleInstall() { return _repo.Single<IInstall>(); }
        /// <summary>
        /// An unknown id yields a new Install object from _repo.New, so a non-null return is not
        /// evidence of a stored row.
        /// </summary>
        IInstall IBelriZoModelReaderBase.SingleInstall(Guid id) { return _repo.SingleOrDefault<IInstall>(id) ?? _repo.New<IInstall>(); }
        IInstall IBelriZoModelReaderBase.SingleOrDefaultInstall(Guid id) { return _repo.SingleOrDefault<IInstall>(id); }
        IInstall IBelriZoModelReaderBase.NewInstall() { return _repo.New<IInstall>(); }
        IInstall IBelriZoModelReader.InstallProxy(Guid id) { return _repo.GetProxy<IInstall>(id); }
        /// <summary>
        /// These four Install revision members throw NotImplementedException with the shared
        /// message on every call.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetInstallRevisions(System.Guid id) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        IInstall IBelriZoModelReader.SingleInstallAtRevision(System.Guid id, long revision) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfInstalls(bool entitiesOnly, bool includeDeleted) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryInstallsAtRevision(long revision, bool includeUnchanged) { throw new NotImplementedException("Audit reading not supported by DataRepository wrapper"); }
        void IBelriZoModelWriterBase.Create(IInstall entity) { _repo.Create(entity); }
        void IBelriZoModelWriterBase.Update(IInstall entity) { _repo.Update(entity); }
        void IBelriZoModelWriterBase.Delete(IInstall entity) { _repo.Delete(entity); }
        /// <summary>
        /// Looks the Install up with Single before deleting. There is no flush here, unlike the
        /// AndFlush delete variants.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteInstallById(Guid id) { var e = _repo.Single<IInstall>(id); _repo.Delete(e); }
        void IBelriZoModelWriter.Create(IInstall entity, Guid id) { _repo.Create(entity, id); }
        void IBelriZoModelWriter.CreateAndFlush(IInstall entity) { _repo.CreateAndFlush(entity); }
        void IBelriZoModelWriter.CreateAndFlush(IInstall entity, Guid id) { _repo.CreateAndFlush(entity, id); }
        void IBelriZoModelWriter.UpdateAndFlush(IInstall entity) { _repo.UpdateAndFlush(entity); }
        void IBelriZoModelWriter.Save(IInstall entity) { _repo.Save(entity); }
        void IBelriZoModelWriter.SaveAndFlush(IInstall entity) { _repo.SaveAndFlush(entity); }
        /// <summary>
        /// Merge returns _repo's merged instance, which callers should use in place of the
        /// argument.
        /// </summary>
        IInstall IBelriZoModelWriter.Merge(IInstall entity) { return _repo.Merge(entity); }
        IInstall IBelriZoModelWriter.MergeAndFlush(IInstall entity) { return _repo.MergeAndFlush(entity); }
        /// <summary>
        /// Forwards to _repo.DeleteAndFlush with the given entity. No lookup by id happens here.
        /// </summary>
        void IBelriZoModelWriter.DeleteAndFlush(IInstall entity) { _repo.DeleteAndFlush(entity); }
    }
}
