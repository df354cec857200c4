/*
 * Gives data access for seven entity types: proxy post URLs, proxy redirect URLs, proxy root
 * certificates, proxy session records, questions, RDP target thumbprints and require-comment
 * records. Each member is a one-line forwarder into a helper of the same name on this writer or
 * its TypedWriter base, with the entity interface as the type. All the querying, persistence,
 * audit-history and table-locking logic therefore lives in those helpers, not here. Members come
 * in groups, one group per entity type, and every group follows the same order: queries, proxy and
 * revision access, base writes, then the identifier, flushing, save, merge and lock variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MelveTec;
using MelveTec.Typed;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
    internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
    {
        /// <summary>
        /// Every member here is an explicit interface implementation that forwards to the generic
        /// TypedWriter helper for one entity type. Callers must hold an IBelriZoModelReader or
        /// IBelriZoModelWriter reference to reach them. The same set of members is repeated for
        /// each entity type in this file.
        /// </summary>
        IProxyPostUrl IBelriZoModelReader.ProxyPostUrlProxy(Guid id)
        {
            // Only the identifier is passed, so the type argument has to be written out. A Guid
            // gives the compiler nothing to infer which entity mapping the helper should use.
            return GetProxy<IProxyPostUrl>(id);
        }
        IEnumerable<long> IBelriZoModelReader.GetProxyPostUrlRevisions(Guid id)
        {
            // Revision numbers come back as long values. These are the same kind of value that
            // SingleProxyPostUrlAtRevision and QueryProxyPostUrlsAtRevision take as their revision
            // argument, so the output of this call can feed either of them.
            return GetRevisions<IProxyPostUrl>(id);
        }
        IProxyPostUrl IBelriZoModelReader.SingleProxyPostUrlAtRevision(Guid id, long revision)
        {
            // Takes an id and one revision number, for example a value yielded by
            // GetProxyPostUrlRevisions. Both are handed unchanged to SingleAtRevision.
            return SingleAtRevision<IProxyPostUrl>(id, revision);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyPostUrls(bool entitiesOnly, bool includeDeleted)
        {
            // Returns an NHibernate Envers audit query object rather than results. Both flags pass
            // through unchanged, and the caller adds any further criteria and runs the query.
            return QueryRevisionsOfType<IProxyPostUrl>(entitiesOnly, includeDeleted);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryProxyPostUrlsAtRevision(long revision, bool includeUnchanged)
        {
            // This is the revision-scoped counterpart of the query above. The revision number and
            // the includeUnchanged flag go straight to QueryTypeAtRevision.
            return QueryTypeAtRevision<IProxyPostUrl>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IProxyPostUrl entity)
        {
            // Inside an explicit interface implementation this call cannot bind back to itself,
            // because simple-name lookup never finds explicit members. It resolves to a Create
            // overload on this class or TypedWriter, chosen by the static type IProxyPostUrl of
            // the argument.
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IProxyPostUrl entity)
        {
            // Update, Create, Delete and DeleteById are reached through IBelriZoModelWriterBase.
            // The id, flush, save, merge and lock variants further down go through
            // IBelriZoModelWriter instead.
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IProxyPostUrl entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteProxyPostUrlById(Guid id)
        {
            // Deleting by id alone needs the explicit type argument, so the helper knows which
            // entity type the Guid refers to.
            DeleteById<IProxyPostUrl>(id);
        }
        void IBelriZoModelWriter.Create(IProxyPostUrl entity, Guid id)
        {
            // This two-argument overload hands the caller's Guid to the helper together with the
            // entity. The base Create above passes the entity only.
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxyPostUrl entity)
        {
            // Each AndFlush variant calls its own, separately named helper instead of passing a
            // flag. So create, update, save, merge and delete each have a distinct flushing entry
            // point in the helpers.
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxyPostUrl entity, Guid id)
        {
            // Combines the two forms above: a caller-chosen id plus the flushing create helper.
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IProxyPostUrl entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IProxyPostUrl entity)
        {
            // Save forwards to its own helper, separate from Create and Update, and returns
            // nothing to the caller.
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IProxyPostUrl entity)
        {
            SaveAndFlush(entity);
        }
        IProxyPostUrl IBelriZoModelWriter.Merge(IProxyPostUrl entity)
        {
            // The helper's return value is passed back to the caller, not the argument that was
            // handed in.
            return Merge(entity);
        }
        IProxyPostUrl IBelriZoModelWriter.MergeAndFlush(IProxyPostUrl entity)
        {
            // Flushing form of Merge. Like Merge, it returns the helper's result rather than the
            // argument.
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IProxyPostUrl entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteProxyPostUrlByIdAndFlush(Guid id)
        {
            // Flushing delete by id. The type argument is written out for the same reason as in
            // DeleteById.
            DeleteByIdAndFlush<IProxyPostUrl>(id);
        }
        void IBelriZoModelWriter.LockProxyPostUrlTable()
        {
            // The parameterless overload fixes the level at TableLockLevel.Unspecified. Both lock
            // overloads end in the same Lock helper and differ only in the level they pass.
            Lock<IProxyPostUrl>(TableLockLevel.Unspecified);
        }
        void IBelriZoModelWriter.LockProxyPostUrlTable(TableLockLevel lockLevel)
        {
            // The caller's lock level is forwarded unchanged.
            Lock<IProxyPostUrl>(lockLevel);
        }
        IQueryable<IProxyRedirectUrl> IBelriZoModelReaderBase.ProxyRedirectUrls
        {
            get
            {
                // Every read of this property calls Linq again, so each access starts a fresh
                // IQueryable root. Nothing is cached on the writer between reads.
                return Linq<IProxyRedirectUrl>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.ProxyRedirectUrlCriteriaQuery()
        {
            // A Criteria-API entry point for the same entity, for callers that build NHibernate
            // ICriteria queries instead of LINQ expressions.
            return Criteria<IProxyRedirectUrl>();
        }
        IReadOnlyList<IProxyRedirectUrl> IBelriZoModelReaderBase.ListProxyRedirectUrls()
        {
            // Hands back an IReadOnlyList, a finished list rather than the composable IQueryable
            // that the ProxyRedirectUrls property returns.
            return List<IProxyRedirectUrl>();
        }
        bool IBelriZoModelReaderBase.AnyProxyRedirectUrls()
        {
            return Any<IProxyRedirectUrl>();
        }
        long IBelriZoModelReaderBase.CountProxyRedirectUrls()
        {
            // The count is typed long, so callers storing it in an int must narrow it themselves.
            return Count<IProxyRedirectUrl>();
        }
        IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl()
        {
            // This overload takes no id and leaves the choice of row entirely to Single. The next
            // overload narrows the lookup to one key.
            return Single<IProxyRedirectUrl>();
        }
        IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl(Guid id)
        {
            return Single<IProxyRedirectUrl>(id);
        }
        IProxyRedirectUrl IBelriZoModelReaderBase.SingleOrDefaultProxyRedirectUrl(Guid id)
        {
            // SingleOrDefault is a separate helper from Single for the same id. Callers choose
            // between the two by calling the matching interface member.
            return SingleOrDefault<IProxyRedirectUrl>(id);
        }
        IProxyRedirectUrl IBelriZoModelReaderBase.NewProxyRedirectUrl()
        {
            // New creates the instance through the helper. No concrete class behind
            // IProxyRedirectUrl is named in this code.
            return New<IProxyRedirectUrl>();
        }
        IProxyRedirectUrl IBelriZoModelReader.ProxyRedirectUrlProxy(Guid id)
        {
            return GetProxy<IProxyRedirectUrl>(id);
        }
        IEnumerable<long> IBelriZoModelReader.GetProxyRedirectUrlRevisions(Guid id)
        {
            // Same revision-listing pattern as for proxy post URLs, now typed to
            // IProxyRedirectUrl.
            return GetRevisions<IProxyRedirectUrl>(id);
        }
        IProxyRedirectUrl IBelriZoModelReader.SingleProxyRedirectUrlAtRevision(Guid id, long revision)
        {
            return SingleAtRevision<IProxyRedirectUrl>(id, revision);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyRedirectUrls(bool entitiesOnly, bool includeDeleted)
        {
            // Returns an Envers audit query. The entitiesOnly and includeDeleted flags keep the
            // same order and meaning they have in the helper's signature.
            return QueryRevisionsOfType<IProxyRedirectUrl>(entitiesOnly, includeDeleted);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryProxyRedirectUrlsAtRevision(long revision, bool includeUnchanged)
        {
            return QueryTypeAtRevision<IProxyRedirectUrl>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IProxyRedirectUrl entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IProxyRedirectUrl entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IProxyRedirectUrl entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteProxyRedirectUrlById(Guid id)
        {
            // The explicit type argument again tells DeleteById which entity type the bare Guid
            // belongs to.
            DeleteById<IProxyRedirectUrl>(id);
        }
        void IBelriZoModelWriter.Create(IProxyRedirectUrl entity, Guid id)
        {
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxyRedirectUrl entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxyRedirectUrl entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IProxyRedirectUrl entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IProxyRedirectUrl entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IProxyRedirectUrl entity)
        {
            SaveAndFlush(entity);
        }
        IProxyRedirectUrl IBelriZoModelWriter.Merge(IProxyRedirectUrl entity)
        {
            return Merge(entity);
        }
        IProxyRedirectUrl IBelriZoModelWriter.MergeAndFlush(IProxyRedirectUrl entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IProxyRedirectUrl entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteProxyRedirectUrlByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IProxyRedirectUrl>(id);
        }
        void IBelriZoModelWriter.LockProxyRedirectUrlTable()
        {
            // Unspecified is the default lock level for the redirect URL table, matching the other
            // parameterless lock members.
            Lock<IProxyRedirectUrl>(TableLockLevel.Unspecified);
        }
        void IBelriZoModelWriter.LockProxyRedirectUrlTable(TableLockLevel lockLevel)
        {
            Lock<IProxyRedirectUrl>(lockLevel);
        }
        IQueryable<IProxyRootCertificate> IBelriZoModelReaderBase.ProxyRootCertificates
        {
            get
            {
                // The proxy root certificate group starts here. It mirrors the redirect URL group
                // member for member, with IProxyRootCertificate as the type argument.
                return Linq<IProxyRootCertificate>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.ProxyRootCertificateCriteriaQuery()
        {
            return Criteria<IProxyRootCertificate>();
        }
        IReadOnlyList<IProxyRootCertificate> IBelriZoModelReaderBase.ListProxyRootCertificates()
        {
            return List<IProxyRootCertificate>();
        }
        bool IBelriZoModelReaderBase.AnyProxyRootCertificates()
        {
            return Any<IProxyRootCertificate>();
        }
        long IBelriZoModelReaderBase.CountProxyRootCertificates()
        {
            return Count<IProxyRootCertificate>();
        }
        IProxyRootCertificate IBelriZoModelReaderBase.SingleProxyRootCertificate()
        {
            return Single<IProxyRootCertificate>();
        }
        IProxyRootCertificate IBelriZoModelReaderBase.SingleProxyRootCertificate(Guid id)
        {
            // The id overload of Single. It has the same shape as the single-key lookups of the
            // other entity groups.
            return Single<IProxyRootCertificate>(id);
        }
        IProxyRootCertificate IBelriZoModelReaderBase.SingleOrDefaultProxyRootCertificate(Guid id)
        {
            return SingleOrDefault<IProxyRootCertificate>(id);
        }
        IProxyRootCertificate IBelriZoModelReaderBase.NewProxyRootCertificate()
        {
            return New<IProxyRootCertificate>();
        }
        IProxyRootCertificate IBelriZoModelReader.ProxyRootCertificateProxy(Guid id)
        {
            return GetProxy<IProxyRootCertificate>(id);
        }
        IEnumerable<long> IBelriZoModelReader.GetProxyRootCertificateRevisions(Guid id)
        {
            // Revision numbers for one certificate id. They can be passed as the revision argument
            // of SingleProxyRootCertificateAtRevision.
            return GetRevisions<IProxyRootCertificate>(id);
        }
        IProxyRootCertificate IBelriZoModelReader.SingleProxyRootCertificateAtRevision(Guid id, long revision)
        {
            return SingleAtRevision<IProxyRootCertificate>(id, revision);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyRootCertificates(bool entitiesOnly, bool includeDeleted)
        {
            return QueryRevisionsOfType<IProxyRootCertificate>(entitiesOnly, includeDeleted);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryProxyRootCertificatesAtRevision(long revision, bool includeUnchanged)
        {
            // Revision-scoped audit query for certificates. Both arguments pass through unchanged.
            return QueryTypeAtRevision<IProxyRootCertificate>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IProxyRootCertificate entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IProxyRootCertificate entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IProxyRootCertificate entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteProxyRootCertificateById(Guid id)
        {
            DeleteById<IProxyRootCertificate>(id);
        }
        void IBelriZoModelWriter.Create(IProxyRootCertificate entity, Guid id)
        {
            // Caller-supplied identifier form of Create for certificates, reached only through
            // IBelriZoModelWriter.
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxyRootCertificate entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxyRootCertificate entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IProxyRootCertificate entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IProxyRootCertificate entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IProxyRootCertificate entity)
        {
            SaveAndFlush(entity);
        }
        IProxyRootCertificate IBelriZoModelWriter.Merge(IProxyRootCertificate entity)
        {
            // Returns the merge helper's result, so callers of this member get that object back
            // rather than their own argument.
            return Merge(entity);
        }
        IProxyRootCertificate IBelriZoModelWriter.MergeAndFlush(IProxyRootCertificate entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IProxyRootCertificate entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteProxyRootCertificateByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IProxyRootCertificate>(id);
        }
        void IBelriZoModelWriter.LockProxyRootCertificateTable()
        {
            // Locks the certificate table at the Unspecified level through the shared Lock helper.
            Lock<IProxyRootCertificate>(TableLockLevel.Unspecified);
        }
        void IBelriZoModelWriter.LockProxyRootCertificateTable(TableLockLevel lockLevel)
        {
            Lock<IProxyRootCertificate>(lockLevel);
        }
        IQueryable<IProxySessionRecord> IBelriZoModelReaderBase.ProxySessionRecords
        {
            get
            {
                // The proxy session record group starts here. Each access again builds a new query
                // root through Linq.
                return Linq<IProxySessionRecord>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.ProxySessionRecordCriteriaQuery()
        {
            return Criteria<IProxySessionRecord>();
        }
        IReadOnlyList<IProxySessionRecord> IBelriZoModelReaderBase.ListProxySessionRecords()
        {
            return List<IProxySessionRecord>();
        }
        bool IBelriZoModelReaderBase.AnyProxySessionRecords()
        {
            return Any<IProxySessionRecord>();
        }
        long IBelriZoModelReaderBase.CountProxySessionRecords()
        {
            // Count for session records, typed long like the other Count members.
            return Count<IProxySessionRecord>();
        }
        IProxySessionRecord IBelriZoModelReaderBase.SingleProxySessionRecord()
        {
            return Single<IProxySessionRecord>();
        }
        IProxySessionRecord IBelriZoModelReaderBase.SingleProxySessionRecord(Guid id)
        {
            return Single<IProxySessionRecord>(id);
        }
        IProxySessionRecord IBelriZoModelReaderBase.SingleOrDefaultProxySessionRecord(Guid id)
        {
            return SingleOrDefault<IProxySessionRecord>(id);
        }
        IProxySessionRecord IBelriZoModelReaderBase.NewProxySessionRecord()
        {
            return New<IProxySessionRecord>();
        }
        IProxySessionRecord IBelriZoModelReader.ProxySessionRecordProxy(Guid id)
        {
            return GetProxy<IProxySessionRecord>(id);
        }
        IEnumerable<long> IBelriZoModelReader.GetProxySessionRecordRevisions(Guid id)
        {
            // Revision list for one session record id, for use with
            // SingleProxySessionRecordAtRevision.
            return GetRevisions<IProxySessionRecord>(id);
        }
        IProxySessionRecord IBelriZoModelReader.SingleProxySessionRecordAtRevision(Guid id, long revision)
        {
            return SingleAtRevision<IProxySessionRecord>(id, revision);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxySessionRecords(bool entitiesOnly, bool includeDeleted)
        {
            return QueryRevisionsOfType<IProxySessionRecord>(entitiesOnly, includeDeleted);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryProxySessionRecordsAtRevision(long revision, bool includeUnchanged)
        {
            // Audit query for session records at a given revision. The includeUnchanged flag is
            // not interpreted here.
            return QueryTypeAtRevision<IProxySessionRecord>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IProxySessionRecord entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IProxySessionRecord entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IProxySessionRecord entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteProxySessionRecordById(Guid id)
        {
            // Base delete by id for session records. The type argument is explicit because only a
            // Guid is available.
            DeleteById<IProxySessionRecord>(id);
        }
        void IBelriZoModelWriter.Create(IProxySessionRecord entity, Guid id)
        {
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxySessionRecord entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IProxySessionRecord entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IProxySessionRecord entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IProxySessionRecord entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IProxySessionRecord entity)
        {
            SaveAndFlush(entity);
        }
        IProxySessionRecord IBelriZoModelWriter.Merge(IProxySessionRecord entity)
        {
            // Merge for session records. The helper's result is what the caller receives.
            return Merge(entity);
        }
        IProxySessionRecord IBelriZoModelWriter.MergeAndFlush(IProxySessionRecord entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IProxySessionRecord entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteProxySessionRecordByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IProxySessionRecord>(id);
        }
        void IBelriZoModelWriter.LockProxySessionRecordTable()
        {
            // The parameterless table lock for session records delegates with
            // TableLockLevel.Unspecified.
            Lock<IProxySessionRecord>(TableLockLevel.Unspecified);
        }
        void IBelriZoModelWriter.LockProxySessionRecordTable(TableLockLevel lockLevel)
        {
            Lock<IProxySessionRecord>(lockLevel);
        }
        IQueryable<IQuestion> IBelriZoModelReaderBase.Questions
        {
            get
            {
                // The question group starts here. It uses IQuestion as the type argument for the
                // same query helpers as the groups above.
                return Linq<IQuestion>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.QuestionCriteriaQuery()
        {
            return Criteria<IQuestion>();
        }
        IReadOnlyList<IQuestion> IBelriZoModelReaderBase.ListQuestions()
        {
            return List<IQuestion>();
        }
        bool IBelriZoModelReaderBase.AnyQuestions()
        {
            return Any<IQuestion>();
        }
        long IBelriZoModelReaderBase.CountQuestions()
        {
            return Count<IQuestion>();
        }
        IQuestion IBelriZoModelReaderBase.SingleQuestion()
        {
            return Single<IQuestion>();
        }
        IQuestion IBelriZoModelReaderBase.SingleQuestion(Guid id)
        {
            return Single<IQuestion>(id);
        }
        IQuestion IBelriZoModelReaderBase.SingleOrDefaultQuestion(Guid id)
        {
            return SingleOrDefault<IQuestion>(id);
        }
        IQuestion IBelriZoModelReaderBase.NewQuestion()
        {
            // Creates a new question instance through the New helper, just as for the other entity
            // types.
            return New<IQuestion>();
        }
        IQuestion IBelriZoModelReader.QuestionProxy(Guid id)
        {
            // In the question group, the proxy accessor is directly followed by the base write
            // members.
            return GetProxy<IQuestion>(id);
        }
        void IBelriZoModelWriterBase.Create(IQuestion entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IQuestion entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IQuestion entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteQuestionById(Guid id)
        {
            // Delete by id for questions, with IQuestion written as the type argument.
            DeleteById<IQuestion>(id);
        }
        void IBelriZoModelWriter.Create(IQuestion entity, Guid id)
        {
            // Identifier-aware create for questions, exposed only on IBelriZoModelWriter.
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IQuestion entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IQuestion entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IQuestion entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IQuestion entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IQuestion entity)
        {
            SaveAndFlush(entity);
        }
        IQuestion IBelriZoModelWriter.Merge(IQuestion entity)
        {
            // Merge for questions returns the helper's result to the caller.
            return Merge(entity);
        }
        IQuestion IBelriZoModelWriter.MergeAndFlush(IQuestion entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IQuestion entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteQuestionByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IQuestion>(id);
        }
        void IBelriZoModelWriter.LockQuestionTable()
        {
            // Question table lock at the Unspecified level through the shared Lock helper.
            Lock<IQuestion>(TableLockLevel.Unspecified);
        }
        void IBelriZoModelWriter.LockQuestionTable(TableLockLevel lockLevel)
        {
            Lock<IQuestion>(lockLevel);
        }
        IQueryable<IRdpTargetThumbprint> IBelriZoModelReaderBase.RdpTargetThumbprints
        {
            get
            {
                // The RDP target thumbprint group starts here. It follows the same member order as
                // the proxy groups above.
                return Linq<IRdpTargetThumbprint>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.RdpTargetThumbprintCriteriaQuery()
        {
            return Criteria<IRdpTargetThumbprint>();
        }
        IReadOnlyList<IRdpTargetThumbprint> IBelriZoModelReaderBase.ListRdpTargetThumbprints()
        {
            return List<IRdpTargetThumbprint>();
        }
        bool IBelriZoModelReaderBase.AnyRdpTargetThumbprints()
        {
            return Any<IRdpTargetThumbprint>();
        }
        long IBelriZoModelReaderBase.CountRdpTargetThumbprints()
        {
            return Count<IRdpTargetThumbprint>();
        }
        IRdpTargetThumbprint IBelriZoModelReaderBase.SingleRdpTargetThumbprint()
        {
            return Single<IRdpTargetThumbprint>();
        }
        IRdpTargetThumbprint IBelriZoModelReaderBase.SingleRdpTargetThumbprint(Guid id)
        {
            // Single lookup by id for thumbprints.
            return Single<IRdpTargetThumbprint>(id);
        }
        IRdpTargetThumbprint IBelriZoModelReaderBase.SingleOrDefaultRdpTargetThumbprint(Guid id)
        {
            return SingleOrDefault<IRdpTargetThumbprint>(id);
        }
        IRdpTargetThumbprint IBelriZoModelReaderBase.NewRdpTargetThumbprint()
        {
            return New<IRdpTargetThumbprint>();
        }
        IRdpTargetThumbprint IBelriZoModelReader.RdpTargetThumbprintProxy(Guid id)
        {
            return GetProxy<IRdpTargetThumbprint>(id);
        }
        IEnumerable<long> IBelriZoModelReader.GetRdpTargetThumbprintRevisions(Guid id)
        {
            // Revision numbers for one thumbprint id, usable with
            // SingleRdpTargetThumbprintAtRevision.
            return GetRevisions<IRdpTargetThumbprint>(id);
        }
        IRdpTargetThumbprint IBelriZoModelReader.SingleRdpTargetThumbprintAtRevision(Guid id, long revision)
        {
            return SingleAtRevision<IRdpTargetThumbprint>(id, revision);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfRdpTargetThumbprints(bool entitiesOnly, bool includeDeleted)
        {
            return QueryRevisionsOfType<IRdpTargetThumbprint>(entitiesOnly, includeDeleted);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRdpTargetThumbprintsAtRevision(long revision, bool includeUnchanged)
        {
            // Audit query for thumbprints at one revision. The revision number and flag are
            // forwarded as given.
            return QueryTypeAtRevision<IRdpTargetThumbprint>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IRdpTargetThumbprint entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IRdpTargetThumbprint entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IRdpTargetThumbprint entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteRdpTargetThumbprintById(Guid id)
        {
            // Delete by id for thumbprints. The type argument names the entity because only the
            // Guid is passed.
            DeleteById<IRdpTargetThumbprint>(id);
        }
        void IBelriZoModelWriter.Create(IRdpTargetThumbprint entity, Guid id)
        {
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IRdpTargetThumbprint entity)
        {
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IRdpTargetThumbprint entity, Guid id)
        {
            CreateAndFlush(entity, id);
        }
        void IBelriZoModelWriter.UpdateAndFlush(IRdpTargetThumbprint entity)
        {
            UpdateAndFlush(entity);
        }
        void IBelriZoModelWriter.Save(IRdpTargetThumbprint entity)
        {
            Save(entity);
        }
        void IBelriZoModelWriter.SaveAndFlush(IRdpTargetThumbprint entity)
        {
            SaveAndFlush(entity);
        }
        IRdpTargetThumbprint IBelriZoModelWriter.Merge(IRdpTargetThumbprint entity)
        {
            // Merge for thumbprints passes back the helper's result.
            return Merge(entity);
        }
        IRdpTargetThumbprint IBelriZoModelWriter.MergeAndFlush(IRdpTargetThumbprint entity)
        {
            return MergeAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteAndFlush(IRdpTargetThumbprint entity)
        {
            DeleteAndFlush(entity);
        }
        void IBelriZoModelWriter.DeleteRdpTargetThumbprintByIdAndFlush(Guid id)
        {
            DeleteByIdAndFlush<IRdpTargetThumbprint>(id);
        }
        void IBelriZoModelWriter.LockRdpTargetThumbprintTable()
        {
            // The thumbprint table lock defaults to the Unspecified level.
            Lock<IRdpTargetThumbprint>(TableLockLevel.Unspecified);
        }
        void IBelriZoModelWriter.LockRdpTargetThumbprintTable(TableLockLevel lockLevel)
        {
            Lock<IRdpTargetThumbprint>(lockLevel);
        }
        IQueryable<IRequireComment> IBelriZoModelReaderBase.RequireComments
        {
            get
            {
                // The require-comment group starts here. It follows the same forwarding pattern,
                // with IRequireComment as the type argument.
                return Linq<IRequireComment>();
            }
        }
        NHibernate.ICriteria IBelriZoModelReaderBase.RequireCommentCriteriaQuery()
        {
            return Criteria<IRequireComment>();
        }
        IReadOnlyList<IRequireComment> IBelriZoModelReaderBase.ListRequireComments()
        {
            return List<IRequireComment>();
        }
        bool IBelriZoModelReaderBase.AnyRequireComments()
        {
            return Any<IRequireComment>();
        }
        long IBelriZoModelReaderBase.CountRequireComments()
        {
            return Count<IRequireComment>();
        }
        IRequireComment IBelriZoModelReaderBase.SingleRequireComment()
        {
            return Single<IRequireComment>();
        }
        IRequireComment IBelriZoModelReaderBase.SingleRequireComment(Guid id)
        {
            // Single lookup by id for require-comment records.
            return Single<IRequireComment>(id);
        }
        IRequireComment IBelriZoModelReaderBase.SingleOrDefaultRequireComment(Guid id)
        {
            return SingleOrDefault<IRequireComment>(id);
        }
        IRequireComment IBelriZoModelReaderBase.NewRequireComment()
        {
            return New<IRequireComment>();
        }
        IRequireComment IBelriZoModelReader.RequireCommentProxy(Guid id)
        {
            return GetProxy<IRequireComment>(id);
        }
        IEnumerable<long> IBelriZoModelReader.GetRequireCommentRevisions(Guid id)
        {
            // Revision numbers for one require-comment id, for use with
            // SingleRequireCommentAtRevision.
            return GetRevisions<IRequireComment>(id);
        }
        IRequireComment IBelriZoModelReader.SingleRequireCommentAtRevision(Guid id, long revision)
        {
            return SingleAtRevision<IRequireComment>(id, revision);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfRequireComments(bool entitiesOnly, bool includeDeleted)
        {
            return QueryRevisionsOfType<IRequireComment>(entitiesOnly, includeDeleted);
        }
        NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRequireCommentsAtRevision(long revision, bool includeUnchanged)
        {
            // Audit query for require-comment records at a given revision.
            return QueryTypeAtRevision<IRequireComment>(revision, includeUnchanged);
        }
        void IBelriZoModelWriterBase.Create(IRequireComment entity)
        {
            Create(entity);
        }
        void IBelriZoModelWriterBase.Update(IRequireComment entity)
        {
            Update(entity);
        }
        void IBelriZoModelWriterBase.Delete(IRequireComment entity)
        {
            Delete(entity);
        }
        void IBelriZoModelWriterBase.DeleteRequireCommentById(Guid id)
        {
            // Delete by id for require-comment records, with the type argument written out.
            DeleteById<IRequireComment>(id);
        }
        void IBelriZoModelWriter.Create(IRequireComment entity, Guid id)
        {
            // Create with a caller-supplied identifier for require-comment records.
            Create(entity, id);
        }
        void IBelriZoModelWriter.CreateAndFlush(IRequireComment entity)
        {
            // Flushing create for require-comment records. The helper chooses the identifier,
            // since none is passed.
            CreateAndFlush(entity);
        }
        void IBelriZoModelWriter.CreateAndFlush(IRequireComment entity, Guid id)
        {
            // Flushing create that also passes the caller's Guid, combining the two create forms
            // above.
            CreateAndFlush(entity, id);
        }
    }
}
