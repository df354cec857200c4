/*
 * Implements, for five entity interfaces (IPasswordProfile, IPermissionSet, IProxyData,
 * IProxyPostUrl and IProxyRedirectUrl), the reader and writer members of
 * DataRepositoryBelriZoModelWriter. Except for the audit members, each one forwards to the shared
 * _repo field, passing the entity type as the generic argument. All members are explicit interface
 * implementations, so callers reach them only through an IBelriZoModelReaderBase,
 * IBelriZoModelReader, IBelriZoModelWriterBase or IBelriZoModelWriter reference, not through the
 * class type. Because reads, writes, flushes and table locks all go through _repo, any session or
 * transaction state it holds is shared by every method here. The revision and audit-query members
 * never reach _repo and instead throw NotImplementedException. The "AndFlush" variants pair a
 * write with a flush, while the plain variants issue no flush of their own.
 */
namespace BelriZo.Business.Data {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using NHibernate;
    using NHibernate.Criterion;
    using NHibernate.Envers.Query;
    using MelveTec;


    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter {

        #region IBelriZoModelReaderBase

        /// <summary>
        /// Builds a criteria query for IPasswordProfile from an empty criterion array, so this
        /// method adds no restriction. Callers attach their own restrictions, ordering or paging to
        /// the returned ICriteria before listing it.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.PasswordProfileCriteriaQuery() {
            return _repo.Criteria<BelriZo.Business.Data.IPasswordProfile>(new ICriterion[0]);
        }
        /// <summary>
        /// Wraps the repository list in a ReadOnlyCollection, which is a view over that list rather
        /// than a copy. It only prevents adding or removing items through the returned
        /// IReadOnlyList.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IPasswordProfile> IBelriZoModelReaderBase.ListPasswordProfiles() {
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.Data.IPasswordProfile>(_repo.List<BelriZo.Business.Data.IPasswordProfile>());
        }
        /// <summary>
        /// Any and Count are separate repository calls. Use Any when only emptiness matters, and
        /// Count, which returns a long, when the number itself is needed.
        /// </summary>
        bool IBelriZoModelReaderBase.AnyPasswordProfiles() {
            return _repo.Any<BelriZo.Business.Data.IPasswordProfile>();
        }
        long IBelriZoModelReaderBase.CountPasswordProfiles() {
            return _repo.Count<BelriZo.Business.Data.IPasswordProfile>();
        }
        /// <summary>
        /// No id or filter is given, so the result depends only on how _repo.Single treats the
        /// whole IPasswordProfile set. Use the Guid overloads to pick a specific row.
        /// </summary>
        BelriZo.Business.Data.IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile() {

            return _repo.Single<BelriZo.Business.Data.IPasswordProfile>();
        }
        /// <summary>
        /// When no row matches id, this falls back to _repo.New, so the caller cannot tell from the
        /// result whether the row existed. For example, an unknown Guid yields the fresh instance
        /// from New, not null. Use SingleOrDefaultPasswordProfile when a missing row must be
        /// detected.
        /// </summary>
        BelriZo.Business.Data.IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IPasswordProfile>(id) ?? _repo.New<BelriZo.Business.Data.IPasswordProfile>();
        }
        /// <summary>
        /// Returns _repo.SingleOrDefault directly with no fallback, so callers check the result for
        /// null to detect a missing id.
        /// </summary>
        BelriZo.Business.Data.IPasswordProfile IBelriZoModelReaderBase.SingleOrDefaultPasswordProfile(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IPasswordProfile>(id);
        }
        /// <summary>
        /// The new instance is not passed to Create or Save here. Storing it is left to the caller.
        /// </summary>
        BelriZo.Business.Data.IPasswordProfile IBelriZoModelReaderBase.NewPasswordProfile() {
            return _repo.New<BelriZo.Business.Data.IPasswordProfile>();
        }

        #endregion

        #region IBelriZoModelReader

        /// <summary>
        /// Returns whatever _repo.GetProxy yields for id, with no existence check and no New
        /// fallback in this method, unlike SinglePasswordProfile(Guid).
        /// </summary>
        BelriZo.Business.Data.IPasswordProfile IBelriZoModelReader.PasswordProfileProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.Data.IPasswordProfile>(id);
        }

        /// <summary>
        /// Revision history cannot be read through this class. The call throws
        /// NotImplementedException without touching _repo, so code that needs audit data for
        /// password profiles cannot use this reader.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetPasswordProfileRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Throws for every id and revision pair; no lookup is attempted.
        /// </summary>
        BelriZo.Business.Data.IPasswordProfile IBelriZoModelReader.SinglePasswordProfileAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Both flags are ignored because the method throws before any audit query is built.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfPasswordProfiles(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// The revision and includeUnchanged arguments never reach _repo; the call always ends in
        /// NotImplementedException.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryPasswordProfilesAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        /// <summary>
        /// Forwards to _repo.Create without a flush. The id is left to _repo, unlike the
        /// Create(entity, id) overload, which supplies one.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.IPasswordProfile entity) {
            _repo.Create(entity);
        }

        /// <summary>
        /// Update without a flush. When the change must be written at once, follow it with a flush
        /// or use UpdateAndFlush instead.
        /// </summary>
        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.IPasswordProfile entity) {

            _repo.Update(entity);
        }

        /// <summary>
        /// Takes the entity instance itself. DeletePasswordProfileById covers the case where only
        /// the id is known.
        /// </summary>
        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.IPasswordProfile entity) {

            _repo.Delete(entity);
        }

        /// <summary>
        /// Works in two steps: the row is loaded with _repo.Single(id), then that instance is
        /// passed to Delete, with no flush after it. Unlike SinglePasswordProfile(Guid) there is no
        /// New fallback, so a missing id is handled however _repo.Single handles it.
        /// </summary>
        void IBelriZoModelWriterBase.DeletePasswordProfileById(Guid id) {
            BelriZo.Business.Data.IPasswordProfile entity = _repo.Single<BelriZo.Business.Data.IPasswordProfile>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// Passes the caller's Guid to _repo.Create, so the entity is stored under that id rather
        /// than one _repo chooses.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.IPasswordProfile entity, Guid id) {
            _repo.Create(entity, id);
        }

        /// <summary>
        /// A single repository call that both creates and flushes. The next overload does the same
        /// with a caller-chosen Guid.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IPasswordProfile entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IPasswordProfile entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        /// <summary>
        /// Counterpart of the plain Update that also flushes, in one repository call.
        /// </summary>
        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.IPasswordProfile entity) {
            _repo.UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save is a separate repository call from Create and Update. This method makes no choice
        /// between them of its own.
        /// </summary>
        void IBelriZoModelWriter.Save(BelriZo.Business.Data.IPasswordProfile entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.IPasswordProfile entity) {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// The result of _repo.Merge is returned rather than discarded, so callers receive the
        /// instance Merge produces.
        /// </summary>
        BelriZo.Business.Data.IPasswordProfile IBelriZoModelWriter.Merge(BelriZo.Business.Data.IPasswordProfile entity) {
            return _repo.Merge(entity);
        }

        BelriZo.Business.Data.IPasswordProfile IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.IPasswordProfile entity) {
            return _repo.MergeAndFlush(entity);
        }

        /// <summary>
        /// Takes the entity and deletes and flushes in one repository call, unlike
        /// DeletePasswordProfileByIdAndFlush, which loads the entity first.
        /// </summary>
        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.IPasswordProfile entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Loads by id, deletes, then calls Flush as its own step. Flush must come after Delete;
        /// otherwise the pending deletion would not be part of that flush.
        /// </summary>
        void IBelriZoModelWriter.DeletePasswordProfileByIdAndFlush(Guid id) {
            BelriZo.Business.Data.IPasswordProfile entity = _repo.Single<BelriZo.Business.Data.IPasswordProfile>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// default(TableLockLevel) is that type's default (zero) value. Which lock it means is
        /// decided by TableLockLevel and _repo, not here.
        /// </summary>
        void IBelriZoModelWriter.LockPasswordProfileTable() {
            _repo.Lock<BelriZo.Business.Data.IPasswordProfile>(default(TableLockLevel));
        }

        /// <summary>
        /// The caller picks the lock level. Nothing in this class releases the lock.
        /// </summary>
        void IBelriZoModelWriter.LockPasswordProfileTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.Data.IPasswordProfile>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        /// <summary>
        /// Each get calls _repo.Linq again and returns an IQueryable. As with any IQueryable,
        /// nothing runs until it is enumerated, so any Where or Take the caller adds shapes that
        /// one query.
        /// </summary>
        System.Linq.IQueryable<BelriZo.Business.Data.IPermissionSet> IBelriZoModelReaderBase.PermissionSets { get { return _repo.Linq<BelriZo.Business.Data.IPermissionSet>(); } }

        /// <summary>
        /// Same empty-criteria pattern as the password profile query, typed for IPermissionSet;
        /// restrictions come from the caller.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.PermissionSetCriteriaQuery() {
            return _repo.Criteria<BelriZo.Business.Data.IPermissionSet>(new ICriterion[0]);
        }
        /// <summary>
        /// The ReadOnlyCollection wraps the repository list without copying it; it only blocks
        /// changes through the returned reference.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IPermissionSet> IBelriZoModelReaderBase.ListPermissionSets() {
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.Data.IPermissionSet>(_repo.List<BelriZo.Business.Data.IPermissionSet>());
        }
        /// <summary>
        /// Returns a bool from _repo.Any, so no count is produced when only existence is asked.
        /// </summary>
        bool IBelriZoModelReaderBase.AnyPermissionSets() {
            return _repo.Any<BelriZo.Business.Data.IPermissionSet>();
        }
        long IBelriZoModelReaderBase.CountPermissionSets() {
            return _repo.Count<BelriZo.Business.Data.IPermissionSet>();
        }
        /// <summary>
        /// Parameterless, so the outcome rests on _repo.Single over all permission sets.
        /// </summary>
        BelriZo.Business.Data.IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet() {

            return _repo.Single<BelriZo.Business.Data.IPermissionSet>();
        }
        /// <summary>
        /// An unknown id yields the instance from _repo.New instead of null. Callers that must tell
        /// found from not-found should use SingleOrDefaultPermissionSet.
        /// </summary>
        BelriZo.Business.Data.IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IPermissionSet>(id) ?? _repo.New<BelriZo.Business.Data.IPermissionSet>();
        }
        BelriZo.Business.Data.IPermissionSet IBelriZoModelReaderBase.SingleOrDefaultPermissionSet(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IPermissionSet>(id);
        }
        /// <summary>
        /// The returned permission set is not stored by this method; a later Create or Save is up
        /// to the caller.
        /// </summary>
        BelriZo.Business.Data.IPermissionSet IBelriZoModelReaderBase.NewPermissionSet() {
            return _repo.New<BelriZo.Business.Data.IPermissionSet>();
        }

        #endregion

        #region IBelriZoModelReader

        /// <summary>
        /// Delegates straight to _repo.GetProxy, with no lookup or fallback in this method.
        /// </summary>
        BelriZo.Business.Data.IPermissionSet IBelriZoModelReader.PermissionSetProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.Data.IPermissionSet>(id);
        }

        /// <summary>
        /// Like every audit member in this class, this throws NotImplementedException regardless of
        /// id.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetPermissionSetRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.IPermissionSet IBelriZoModelReader.SinglePermissionSetAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// The entitiesOnly and includeDeleted flags have no effect, since the method throws first.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfPermissionSets(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryPermissionSetsAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        /// <summary>
        /// Plain create without a flush or id; see the overloads below for those.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.IPermissionSet entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.IPermissionSet entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.IPermissionSet entity) {

            _repo.Delete(entity);
        }

        /// <summary>
        /// Loads with _repo.Single and deletes that instance without flushing. Because there is no
        /// New fallback, a missing id never leads to deleting a substitute instance.
        /// </summary>
        void IBelriZoModelWriterBase.DeletePermissionSetById(Guid id) {
            BelriZo.Business.Data.IPermissionSet entity = _repo.Single<BelriZo.Business.Data.IPermissionSet>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// Stores the permission set under the caller's Guid.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.IPermissionSet entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IPermissionSet entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IPermissionSet entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        /// <summary>
        /// Update and flush as one repository call.
        /// </summary>
        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.IPermissionSet entity) {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(BelriZo.Business.Data.IPermissionSet entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.IPermissionSet entity) {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// The merged instance from _repo.Merge is handed back to the caller.
        /// </summary>
        BelriZo.Business.Data.IPermissionSet IBelriZoModelWriter.Merge(BelriZo.Business.Data.IPermissionSet entity) {
            return _repo.Merge(entity);
        }

        /// <summary>
        /// Merge plus flush, returning what _repo.MergeAndFlush returns.
        /// </summary>
        BelriZo.Business.Data.IPermissionSet IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.IPermissionSet entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.IPermissionSet entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Delete is queued first and Flush follows as a separate call; swapping the order would
        /// flush before the deletion exists.
        /// </summary>
        void IBelriZoModelWriter.DeletePermissionSetByIdAndFlush(Guid id) {
            BelriZo.Business.Data.IPermissionSet entity = _repo.Single<BelriZo.Business.Data.IPermissionSet>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// Uses the default TableLockLevel value; call the other overload to choose a level.
        /// </summary>
        void IBelriZoModelWriter.LockPermissionSetTable() {
            _repo.Lock<BelriZo.Business.Data.IPermissionSet>(default(TableLockLevel));
        }

        /// <summary>
        /// The lock level is passed through unchanged to _repo.Lock.
        /// </summary>
        void IBelriZoModelWriter.LockPermissionSetTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.Data.IPermissionSet>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        /// <summary>
        /// A fresh IQueryable of IProxyData from _repo.Linq on every get, with execution deferred
        /// until enumeration.
        /// </summary>
        System.Linq.IQueryable<BelriZo.Business.Data.IProxyData> IBelriZoModelReaderBase.ProxyDatas { get { return _repo.Linq<BelriZo.Business.Data.IProxyData>(); } }

        /// <summary>
        /// Empty criterion array, so the ICriteria starts unrestricted.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.ProxyDataCriteriaQuery() {
            return _repo.Criteria<BelriZo.Business.Data.IProxyData>(new ICriterion[0]);
        }
        /// <summary>
        /// Read-only view over the repository list of proxy data, not a copy.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxyData> IBelriZoModelReaderBase.ListProxyDatas() {
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.Data.IProxyData>(_repo.List<BelriZo.Business.Data.IProxyData>());
        }
        bool IBelriZoModelReaderBase.AnyProxyDatas() {
            return _repo.Any<BelriZo.Business.Data.IProxyData>();
        }
        /// <summary>
        /// The count is a long, matching the repository's Count result.
        /// </summary>
        long IBelriZoModelReaderBase.CountProxyDatas() {
            return _repo.Count<BelriZo.Business.Data.IProxyData>();
        }
        BelriZo.Business.Data.IProxyData IBelriZoModelReaderBase.SingleProxyData() {

            return _repo.Single<BelriZo.Business.Data.IProxyData>();
        }
        /// <summary>
        /// Falls back to _repo.New for an unknown id, so a caller gets an IProxyData either way and
        /// cannot detect absence from the result.
        /// </summary>
        BelriZo.Business.Data.IProxyData IBelriZoModelReaderBase.SingleProxyData(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IProxyData>(id) ?? _repo.New<BelriZo.Business.Data.IProxyData>();
        }
        /// <summary>
        /// Returns null through to the caller when _repo.SingleOrDefault finds nothing.
        /// </summary>
        BelriZo.Business.Data.IProxyData IBelriZoModelReaderBase.SingleOrDefaultProxyData(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IProxyData>(id);
        }
        BelriZo.Business.Data.IProxyData IBelriZoModelReaderBase.NewProxyData() {
            return _repo.New<BelriZo.Business.Data.IProxyData>();
        }

        #endregion

        #region IBelriZoModelReader

        /// <summary>
        /// Forwards to _repo.GetProxy; no existence check happens here.
        /// </summary>
        BelriZo.Business.Data.IProxyData IBelriZoModelReader.ProxyDataProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.Data.IProxyData>(id);
        }

        /// <summary>
        /// Throws NotImplementedException; proxy data revisions cannot be read through this class.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxyDataRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Throws whatever the id and revision.
        /// </summary>
        BelriZo.Business.Data.IProxyData IBelriZoModelReader.SingleProxyDataAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyDatas(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Throws before revision or includeUnchanged are used.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryProxyDatasAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        /// <summary>
        /// Forwards the create with no flush and no caller id.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.IProxyData entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.IProxyData entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.IProxyData entity) {

            _repo.Delete(entity);
        }

        /// <summary>
        /// Loads the proxy data with _repo.Single, then deletes it unflushed; a missing id goes to
        /// _repo.Single's own handling.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteProxyDataById(Guid id) {
            BelriZo.Business.Data.IProxyData entity = _repo.Single<BelriZo.Business.Data.IProxyData>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// Caller-chosen Guid passed through to _repo.Create.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.IProxyData entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IProxyData entity) {
            _repo.CreateAndFlush(entity);
        }

        /// <summary>
        /// Creates under the given id and flushes, in one repository call.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IProxyData entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.IProxyData entity) {
            _repo.UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save without a flush; SaveAndFlush is the flushing counterpart.
        /// </summary>
        void IBelriZoModelWriter.Save(BelriZo.Business.Data.IProxyData entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.IProxyData entity) {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// Returns the instance produced by _repo.Merge.
        /// </summary>
        BelriZo.Business.Data.IProxyData IBelriZoModelWriter.Merge(BelriZo.Business.Data.IProxyData entity) {
            return _repo.Merge(entity);
        }

        BelriZo.Business.Data.IProxyData IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.IProxyData entity) {
            return _repo.MergeAndFlush(entity);
        }

        /// <summary>
        /// Entity-based delete with flush, in one repository call.
        /// </summary>
        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.IProxyData entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Delete then Flush, in that order, so the deletion is included in the flush.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxyDataByIdAndFlush(Guid id) {
            BelriZo.Business.Data.IProxyData entity = _repo.Single<BelriZo.Business.Data.IProxyData>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// Locks with default(TableLockLevel).
        /// </summary>
        void IBelriZoModelWriter.LockProxyDataTable() {
            _repo.Lock<BelriZo.Business.Data.IProxyData>(default(TableLockLevel));
        }

        /// <summary>
        /// Locks with the level the caller supplies.
        /// </summary>
        void IBelriZoModelWriter.LockProxyDataTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.Data.IProxyData>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        /// <summary>
        /// Deferred IQueryable of IProxyPostUrl, rebuilt from _repo.Linq on every get.
        /// </summary>
        System.Linq.IQueryable<BelriZo.Business.Data.IProxyPostUrl> IBelriZoModelReaderBase.ProxyPostUrls { get { return _repo.Linq<BelriZo.Business.Data.IProxyPostUrl>(); } }

        /// <summary>
        /// Starts an ICriteria for IProxyPostUrl with no restriction added here.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.ProxyPostUrlCriteriaQuery() {
            return _repo.Criteria<BelriZo.Business.Data.IProxyPostUrl>(new ICriterion[0]);
        }
        /// <summary>
        /// ReadOnlyCollection over the repository list; it blocks changes through the returned
        /// reference only.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxyPostUrl> IBelriZoModelReaderBase.ListProxyPostUrls() {
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.Data.IProxyPostUrl>(_repo.List<BelriZo.Business.Data.IProxyPostUrl>());
        }
        bool IBelriZoModelReaderBase.AnyProxyPostUrls() {
            return _repo.Any<BelriZo.Business.Data.IProxyPostUrl>();
        }
        long IBelriZoModelReaderBase.CountProxyPostUrls() {
            return _repo.Count<BelriZo.Business.Data.IProxyPostUrl>();
        }
        /// <summary>
        /// No filter is applied, so the result depends on _repo.Single over all post URLs.
        /// </summary>
        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl() {

            return _repo.Single<BelriZo.Business.Data.IProxyPostUrl>();
        }
        /// <summary>
        /// A miss returns the instance from _repo.New rather than null, so absence is hidden from
        /// the caller.
        /// </summary>
        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IProxyPostUrl>(id) ?? _repo.New<BelriZo.Business.Data.IProxyPostUrl>();
        }
        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelReaderBase.SingleOrDefaultProxyPostUrl(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.Data.IProxyPostUrl>(id);
        }
        /// <summary>
        /// Not stored here; the caller must create or save it.
        /// </summary>
        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelReaderBase.NewProxyPostUrl() {
            return _repo.New<BelriZo.Business.Data.IProxyPostUrl>();
        }

        #endregion

        #region IBelriZoModelReader

        /// <summary>
        /// Proxy obtained from _repo.GetProxy, without any check in this method.
        /// </summary>
        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelReader.ProxyPostUrlProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.Data.IProxyPostUrl>(id);
        }

        /// <summary>
        /// Throws NotImplementedException for any id.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxyPostUrlRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelReader.SingleProxyPostUrlAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Both flags are ignored; the call always throws.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyPostUrls(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryProxyPostUrlsAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        /// <summary>
        /// Create with no flush and an id left to _repo.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.IProxyPostUrl entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.IProxyPostUrl entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.IProxyPostUrl entity) {

            _repo.Delete(entity);
        }

        /// <summary>
        /// Two steps, load by id then delete, with no flush and no New fallback.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteProxyPostUrlById(Guid id) {
            BelriZo.Business.Data.IProxyPostUrl entity = _repo.Single<BelriZo.Business.Data.IProxyPostUrl>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// Stores under the caller's Guid.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.IProxyPostUrl entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IProxyPostUrl entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IProxyPostUrl entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        /// <summary>
        /// Update and flush together.
        /// </summary>
        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.IProxyPostUrl entity) {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(BelriZo.Business.Data.IProxyPostUrl entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.IProxyPostUrl entity) {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// The instance from _repo.Merge is returned to the caller.
        /// </summary>
        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelWriter.Merge(BelriZo.Business.Data.IProxyPostUrl entity) {
            return _repo.Merge(entity);
        }

        BelriZo.Business.Data.IProxyPostUrl IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.IProxyPostUrl entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.IProxyPostUrl entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// The separate Flush after Delete writes the queued deletion; it must not be moved before
        /// Delete.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxyPostUrlByIdAndFlush(Guid id) {
            BelriZo.Business.Data.IProxyPostUrl entity = _repo.Single<BelriZo.Business.Data.IProxyPostUrl>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// Default lock level, meaning whatever default(TableLockLevel) is.
        /// </summary>
        void IBelriZoModelWriter.LockProxyPostUrlTable() {
            _repo.Lock<BelriZo.Business.Data.IProxyPostUrl>(default(TableLockLevel));
        }

        /// <summary>
        /// Caller-selected lock level, passed straight to _repo.Lock.
        /// </summary>
        void IBelriZoModelWriter.LockProxyPostUrlTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.Data.IProxyPostUrl>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        /// <summary>
        /// Returns a fresh deferred IQueryable of IProxyRedirectUrl on every get.
        /// </summary>
        System.Linq.IQueryable<BelriZo.Business.Data.IProxyRedirectUrl> IBelriZoModelReaderBase.ProxyRedirectUrls { get { return _repo.Linq<BelriZo.Business.Data.IProxyRedirectUrl>(); } }

        /// <summary>
        /// Unrestricted criteria query; callers add their own restrictions.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.ProxyRedirectUrlCriteriaQuery() {
            return _repo.Criteria<BelriZo.Business.Data.IProxyRedirectUrl>(new ICriterion[0]);
        }
        /// <summary>
        /// Read-only wrapper over the repository list of redirect URLs.
        /// </summary>
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.Data.IProxyRedirectUrl> IBelriZoModelReaderBase.ListProxyRedirectUrls() {
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.Data.IProxyRedirectUrl>(_repo.List<BelriZo.Business.Data.IProxyRedirectUrl>());
        }
        bool IBelriZoModelReaderBase.AnyProxyRedirectUrls() {
            return _repo.Any<BelriZo.Business.Data.IProxyRedirectUrl>();
        }
        long IBelriZoModelReaderBase.CountProxyRedirectUrls() {
            return _repo.Count<BelriZo.Business.Data.IProxyRedirectUrl>();
        }
        /// <summary>
        /// Parameterless; the result rests on _repo.Single over all redirect URLs.
        /// </summary>
        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl() {

            return _repo.Single<BelriZo.Business.Data.IProxyRedirectUrl>();
        }
        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl(Guid id) {
            // Unknown ids yield the instance from _repo.New instead of null, exactly as in the
            // other entity sections.
            return _repo.SingleOrDefault<BelriZo.Business.Data.IProxyRedirectUrl>(id) ?? _repo.New<BelriZo.Business.Data.IProxyRedirectUrl>();
        }
        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelReaderBase.SingleOrDefaultProxyRedirectUrl(Guid id) {
            // Null on a miss; use this method when absence matters.
            return _repo.SingleOrDefault<BelriZo.Business.Data.IProxyRedirectUrl>(id);
        }
        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelReaderBase.NewProxyRedirectUrl() {
            return _repo.New<BelriZo.Business.Data.IProxyRedirectUrl>();
        }

        #endregion

        #region IBelriZoModelReader

        /// <summary>
        /// Forwards to _repo.GetProxy, with no existence check here.
        /// </summary>
        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelReader.ProxyRedirectUrlProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.Data.IProxyRedirectUrl>(id);
        }

        /// <summary>
        /// Throws NotImplementedException; redirect URL revisions are unavailable through this
        /// class.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxyRedirectUrlRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelReader.SingleProxyRedirectUrlAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Throws before either flag is used.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyRedirectUrls(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryProxyRedirectUrlsAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        /// <summary>
        /// Create without a flush or caller id.
        /// </summary>
        void IBelriZoModelWriterBase.Create(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.Data.IProxyRedirectUrl entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.Data.IProxyRedirectUrl entity) {

            _repo.Delete(entity);
        }

        /// <summary>
        /// Load with _repo.Single, then delete without a flush; there is no New fallback.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteProxyRedirectUrlById(Guid id) {
            BelriZo.Business.Data.IProxyRedirectUrl entity = _repo.Single<BelriZo.Business.Data.IProxyRedirectUrl>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// Caller's Guid is used as the stored id.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.Data.IProxyRedirectUrl entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.Data.IProxyRedirectUrl entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            _repo.UpdateAndFlush(entity);
        }

        /// <summary>
        /// Save without a flush.
        /// </summary>
        void IBelriZoModelWriter.Save(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            _repo.SaveAndFlush(entity);
        }

        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelWriter.Merge(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            return _repo.Merge(entity);
        }

        /// <summary>
        /// Merges and flushes, returning what _repo.MergeAndFlush produces.
        /// </summary>
        BelriZo.Business.Data.IProxyRedirectUrl IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.Data.IProxyRedirectUrl entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// Same three steps as the other ByIdAndFlush deletes: load, delete, then Flush, with Flush
        /// last so the deletion is written in it.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxyRedirectUrlByIdAndFlush(Guid id) {
            BelriZo.Business.Data.IProxyRedirectUrl entity = _repo.Single<BelriZo.Business.Data.IProxyRedirectUrl>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        #endregion
    }
}
