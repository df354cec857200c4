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

        ICriteria IBelriZoModelReaderBase.PasswordProfileCriteriaQuery() {
            // An empty criterion array is passed, so the returned criteria starts unrestricted.
            // Callers add their own restrictions before executing it.
            return _repo.Criteria<BelriZo.Business.IPasswordProfile>(new ICriterion[0]);
        }
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.IPasswordProfile> IBelriZoModelReaderBase.ListPasswordProfiles() {
            // The repository list is wrapped in a ReadOnlyCollection, a view rather than a copy.
            // Callers cannot add or remove through the returned value.
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.IPasswordProfile>(_repo.List<BelriZo.Business.IPasswordProfile>());
        }
        bool IBelriZoModelReaderBase.AnyPasswordProfiles() {
            return _repo.Any<BelriZo.Business.IPasswordProfile>();
        }
        long IBelriZoModelReaderBase.CountPasswordProfiles() {
            return _repo.Count<BelriZo.Business.IPasswordProfile>();
        }
        /// <summary>
        /// This overload takes no id, so it relies on the table holding exactly the rows that
        /// Single accepts.
        /// </summary>
        BelriZo.Business.IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile() {

            return _repo.Single<BelriZo.Business.IPasswordProfile>();
        }
        BelriZo.Business.IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile(Guid id) {
            // A missing id does not give null here: the lookup falls back to a fresh instance from
            // New. Callers cannot tell "not found" from "found" by a null check. They must look at
            // the returned entity, or use SingleOrDefaultPasswordProfile when absence matters.
            return _repo.SingleOrDefault<BelriZo.Business.IPasswordProfile>(id) ?? _repo.New<BelriZo.Business.IPasswordProfile>();
        }
        BelriZo.Business.IPasswordProfile IBelriZoModelReaderBase.SingleOrDefaultPasswordProfile(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.IPasswordProfile>(id);
        }
        BelriZo.Business.IPasswordProfile IBelriZoModelReaderBase.NewPasswordProfile() {
            return _repo.New<BelriZo.Business.IPasswordProfile>();
        }

        #endregion

        #region IBelriZoModelReader

        /// <summary>
        /// This returns GetProxy's result for the id rather than a SingleOrDefault lookup. It is
        /// not checked against null or a New fallback here.
        /// </summary>
        BelriZo.Business.IPasswordProfile IBelriZoModelReader.PasswordProfileProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.IPasswordProfile>(id);
        }

        /// <summary>
        /// Every audit read in this adapter throws NotImplementedException, whatever the arguments.
        /// Code that needs revision history cannot be handed this writer.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetPasswordProfileRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Always throws; no entity is ever returned for a revision here.
        /// </summary>
        BelriZo.Business.IPasswordProfile IBelriZoModelReader.SinglePasswordProfileAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Always throws; neither flag is read.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryRevisionsOfPasswordProfiles(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Always throws; the revision and includeUnchanged are not read.
        /// </summary>
        IAuditQuery IBelriZoModelReader.QueryPasswordProfilesAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        void IBelriZoModelWriterBase.Create(BelriZo.Business.IPasswordProfile entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.IPasswordProfile entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.IPasswordProfile entity) {

            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeletePasswordProfileById(Guid id) {
            // The lookup goes through Single, not SingleOrDefault, so the id is expected to exist.
            // No flush happens here: the delete stays pending until the repository is flushed
            // elsewhere.
            BelriZo.Business.IPasswordProfile entity = _repo.Single<BelriZo.Business.IPasswordProfile>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// The caller supplies the identifier instead of leaving it to the repository.
        /// </summary>
        void IBelriZoModelWriter.Create(BelriZo.Business.IPasswordProfile entity, Guid id) {
            _repo.Create(entity, id);
        }

        /// <summary>
        /// Create followed by a flush in one repository call, so the insert is written before the
        /// method returns.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IPasswordProfile entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IPasswordProfile entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.IPasswordProfile entity) {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(BelriZo.Business.IPasswordProfile entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.IPasswordProfile entity) {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// The entity handed back by Merge is the one to keep using; the argument is not returned.
        /// </summary>
        BelriZo.Business.IPasswordProfile IBelriZoModelWriter.Merge(BelriZo.Business.IPasswordProfile entity) {
            return _repo.Merge(entity);
        }

        /// <summary>
        /// Use the returned entity afterwards; the argument is not returned.
        /// </summary>
        BelriZo.Business.IPasswordProfile IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.IPasswordProfile entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.IPasswordProfile entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// The order is load, delete, then flush. The entity is fetched by id through Single first,
        /// so the delete acts on a loaded instance. The explicit Flush afterwards pushes the
        /// pending delete out before the method returns, which the plain DeletePasswordProfileById
        /// does not do.
        /// </summary>
        void IBelriZoModelWriter.DeletePasswordProfileByIdAndFlush(Guid id) {
            BelriZo.Business.IPasswordProfile entity = _repo.Single<BelriZo.Business.IPasswordProfile>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// This overload passes default(TableLockLevel), the enum member whose value is zero.
        /// Reordering the enum changes which lock level this call takes.
        /// </summary>
        void IBelriZoModelWriter.LockPasswordProfileTable() {
            _repo.Lock<BelriZo.Business.IPasswordProfile>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockPasswordProfileTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.IPasswordProfile>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        /// <summary>
        /// A fresh query root on each access; nothing runs until it is enumerated.
        /// </summary>
        System.Linq.IQueryable<BelriZo.Business.IPermissionSet> IBelriZoModelReaderBase.PermissionSets { get { return _repo.Linq<BelriZo.Business.IPermissionSet>(); } }

        ICriteria IBelriZoModelReaderBase.PermissionSetCriteriaQuery() {
            // Starts with no restrictions; callers narrow it themselves.
            return _repo.Criteria<BelriZo.Business.IPermissionSet>(new ICriterion[0]);
        }
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.IPermissionSet> IBelriZoModelReaderBase.ListPermissionSets() {
            // The list is wrapped in a read-only view, so callers cannot change it through the
            // returned value.
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.IPermissionSet>(_repo.List<BelriZo.Business.IPermissionSet>());
        }
        bool IBelriZoModelReaderBase.AnyPermissionSets() {
            return _repo.Any<BelriZo.Business.IPermissionSet>();
        }
        long IBelriZoModelReaderBase.CountPermissionSets() {
            return _repo.Count<BelriZo.Business.IPermissionSet>();
        }
        BelriZo.Business.IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet() {

            return _repo.Single<BelriZo.Business.IPermissionSet>();
        }
        BelriZo.Business.IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet(Guid id) {
            // Same fallback as for password profiles: an unknown id yields a fresh instance from
            // New, not null. Use SingleOrDefaultPermissionSet to detect absence.
            return _repo.SingleOrDefault<BelriZo.Business.IPermissionSet>(id) ?? _repo.New<BelriZo.Business.IPermissionSet>();
        }
        BelriZo.Business.IPermissionSet IBelriZoModelReaderBase.SingleOrDefaultPermissionSet(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.IPermissionSet>(id);
        }
        BelriZo.Business.IPermissionSet IBelriZoModelReaderBase.NewPermissionSet() {
            return _repo.New<BelriZo.Business.IPermissionSet>();
        }

        #endregion

        #region IBelriZoModelReader

        BelriZo.Business.IPermissionSet IBelriZoModelReader.PermissionSetProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.IPermissionSet>(id);
        }

        /// <summary>
        /// Audit reading always throws in this adapter.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetPermissionSetRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.IPermissionSet IBelriZoModelReader.SinglePermissionSetAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfPermissionSets(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryPermissionSetsAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        void IBelriZoModelWriterBase.Create(BelriZo.Business.IPermissionSet entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.IPermissionSet entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.IPermissionSet entity) {

            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeletePermissionSetById(Guid id) {
            // The lookup goes through Single, so the id is expected to exist. The delete is not
            // flushed here.
            BelriZo.Business.IPermissionSet entity = _repo.Single<BelriZo.Business.IPermissionSet>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(BelriZo.Business.IPermissionSet entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IPermissionSet entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IPermissionSet entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.IPermissionSet entity) {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(BelriZo.Business.IPermissionSet entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.IPermissionSet entity) {
            _repo.SaveAndFlush(entity);
        }

        BelriZo.Business.IPermissionSet IBelriZoModelWriter.Merge(BelriZo.Business.IPermissionSet entity) {
            return _repo.Merge(entity);
        }

        BelriZo.Business.IPermissionSet IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.IPermissionSet entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.IPermissionSet entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// The entity is loaded by id through Single, deleted, and then flushed, so the delete is
        /// written before the method returns.
        /// </summary>
        void IBelriZoModelWriter.DeletePermissionSetByIdAndFlush(Guid id) {
            BelriZo.Business.IPermissionSet entity = _repo.Single<BelriZo.Business.IPermissionSet>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// This overload passes default(TableLockLevel), the zero value of the enum, so its meaning
        /// follows the enum's declaration.
        /// </summary>
        void IBelriZoModelWriter.LockPermissionSetTable() {
            _repo.Lock<BelriZo.Business.IPermissionSet>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockPermissionSetTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.IPermissionSet>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        System.Linq.IQueryable<BelriZo.Business.IProxyData> IBelriZoModelReaderBase.ProxyDatas { get { return _repo.Linq<BelriZo.Business.IProxyData>(); } }

        ICriteria IBelriZoModelReaderBase.ProxyDataCriteriaQuery() {
            // Starts with no restrictions; callers narrow it themselves.
            return _repo.Criteria<BelriZo.Business.IProxyData>(new ICriterion[0]);
        }
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.IProxyData> IBelriZoModelReaderBase.ListProxyDatas() {
            // The list is wrapped in a read-only view, so callers cannot change it through the
            // returned value.
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.IProxyData>(_repo.List<BelriZo.Business.IProxyData>());
        }
        bool IBelriZoModelReaderBase.AnyProxyDatas() {
            return _repo.Any<BelriZo.Business.IProxyData>();
        }
        long IBelriZoModelReaderBase.CountProxyDatas() {
            return _repo.Count<BelriZo.Business.IProxyData>();
        }
        BelriZo.Business.IProxyData IBelriZoModelReaderBase.SingleProxyData() {

            return _repo.Single<BelriZo.Business.IProxyData>();
        }
        BelriZo.Business.IProxyData IBelriZoModelReaderBase.SingleProxyData(Guid id) {
            // An unknown id yields a fresh instance from New rather than null. Use
            // SingleOrDefaultProxyData when the caller has to know whether the row exists.
            return _repo.SingleOrDefault<BelriZo.Business.IProxyData>(id) ?? _repo.New<BelriZo.Business.IProxyData>();
        }
        BelriZo.Business.IProxyData IBelriZoModelReaderBase.SingleOrDefaultProxyData(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.IProxyData>(id);
        }
        BelriZo.Business.IProxyData IBelriZoModelReaderBase.NewProxyData() {
            return _repo.New<BelriZo.Business.IProxyData>();
        }

        #endregion

        #region IBelriZoModelReader

        BelriZo.Business.IProxyData IBelriZoModelReader.ProxyDataProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.IProxyData>(id);
        }

        /// <summary>
        /// Audit reading always throws in this adapter.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxyDataRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.IProxyData IBelriZoModelReader.SingleProxyDataAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyDatas(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryProxyDatasAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        void IBelriZoModelWriterBase.Create(BelriZo.Business.IProxyData entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.IProxyData entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.IProxyData entity) {

            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteProxyDataById(Guid id) {
            // The lookup goes through Single, so the id is expected to exist. The delete is not
            // flushed here.
            BelriZo.Business.IProxyData entity = _repo.Single<BelriZo.Business.IProxyData>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(BelriZo.Business.IProxyData entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IProxyData entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IProxyData entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.IProxyData entity) {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(BelriZo.Business.IProxyData entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.IProxyData entity) {
            _repo.SaveAndFlush(entity);
        }

        BelriZo.Business.IProxyData IBelriZoModelWriter.Merge(BelriZo.Business.IProxyData entity) {
            return _repo.Merge(entity);
        }

        BelriZo.Business.IProxyData IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.IProxyData entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.IProxyData entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// The entity is loaded by id through Single, deleted, and then flushed, so the delete is
        /// written before the method returns.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxyDataByIdAndFlush(Guid id) {
            BelriZo.Business.IProxyData entity = _repo.Single<BelriZo.Business.IProxyData>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// This overload passes default(TableLockLevel), the zero value of the enum, so its meaning
        /// follows the enum's declaration.
        /// </summary>
        void IBelriZoModelWriter.LockProxyDataTable() {
            _repo.Lock<BelriZo.Business.IProxyData>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockProxyDataTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.IProxyData>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        System.Linq.IQueryable<BelriZo.Business.IProxyPostUrl> IBelriZoModelReaderBase.ProxyPostUrls { get { return _repo.Linq<BelriZo.Business.IProxyPostUrl>(); } }

        ICriteria IBelriZoModelReaderBase.ProxyPostUrlCriteriaQuery() {
            // Starts with no restrictions; callers narrow it themselves.
            return _repo.Criteria<BelriZo.Business.IProxyPostUrl>(new ICriterion[0]);
        }
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.IProxyPostUrl> IBelriZoModelReaderBase.ListProxyPostUrls() {
            // The list is wrapped in a read-only view, so callers cannot change it through the
            // returned value.
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.IProxyPostUrl>(_repo.List<BelriZo.Business.IProxyPostUrl>());
        }
        bool IBelriZoModelReaderBase.AnyProxyPostUrls() {
            return _repo.Any<BelriZo.Business.IProxyPostUrl>();
        }
        long IBelriZoModelReaderBase.CountProxyPostUrls() {
            return _repo.Count<BelriZo.Business.IProxyPostUrl>();
        }
        BelriZo.Business.IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl() {

            return _repo.Single<BelriZo.Business.IProxyPostUrl>();
        }
        BelriZo.Business.IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl(Guid id) {
            // An unknown id yields a fresh instance from New rather than null. Use
            // SingleOrDefaultProxyPostUrl when absence must be detected.
            return _repo.SingleOrDefault<BelriZo.Business.IProxyPostUrl>(id) ?? _repo.New<BelriZo.Business.IProxyPostUrl>();
        }
        BelriZo.Business.IProxyPostUrl IBelriZoModelReaderBase.SingleOrDefaultProxyPostUrl(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.IProxyPostUrl>(id);
        }
        BelriZo.Business.IProxyPostUrl IBelriZoModelReaderBase.NewProxyPostUrl() {
            return _repo.New<BelriZo.Business.IProxyPostUrl>();
        }

        #endregion

        #region IBelriZoModelReader

        BelriZo.Business.IProxyPostUrl IBelriZoModelReader.ProxyPostUrlProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.IProxyPostUrl>(id);
        }

        /// <summary>
        /// Audit reading always throws in this adapter.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxyPostUrlRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.IProxyPostUrl IBelriZoModelReader.SingleProxyPostUrlAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyPostUrls(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryProxyPostUrlsAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        void IBelriZoModelWriterBase.Create(BelriZo.Business.IProxyPostUrl entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.IProxyPostUrl entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.IProxyPostUrl entity) {

            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteProxyPostUrlById(Guid id) {
            // The lookup goes through Single, so the id is expected to exist. The delete is not
            // flushed here.
            BelriZo.Business.IProxyPostUrl entity = _repo.Single<BelriZo.Business.IProxyPostUrl>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(BelriZo.Business.IProxyPostUrl entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IProxyPostUrl entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IProxyPostUrl entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.IProxyPostUrl entity) {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(BelriZo.Business.IProxyPostUrl entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.IProxyPostUrl entity) {
            _repo.SaveAndFlush(entity);
        }

        BelriZo.Business.IProxyPostUrl IBelriZoModelWriter.Merge(BelriZo.Business.IProxyPostUrl entity) {
            return _repo.Merge(entity);
        }

        BelriZo.Business.IProxyPostUrl IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.IProxyPostUrl entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.IProxyPostUrl entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// The entity is loaded by id through Single, deleted, and then flushed, so the delete is
        /// written before the method returns.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxyPostUrlByIdAndFlush(Guid id) {
            BelriZo.Business.IProxyPostUrl entity = _repo.Single<BelriZo.Business.IProxyPostUrl>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// This overload passes default(TableLockLevel), the zero value of the enum, so its meaning
        /// follows the enum's declaration.
        /// </summary>
        void IBelriZoModelWriter.LockProxyPostUrlTable() {
            _repo.Lock<BelriZo.Business.IProxyPostUrl>(default(TableLockLevel));
        }

        void IBelriZoModelWriter.LockProxyPostUrlTable(TableLockLevel lockLevel) {
            _repo.Lock<BelriZo.Business.IProxyPostUrl>(lockLevel);
        }

        #endregion

        #region IBelriZoModelReaderBase

        System.Linq.IQueryable<BelriZo.Business.IProxyRedirectUrl> IBelriZoModelReaderBase.ProxyRedirectUrls { get { return _repo.Linq<BelriZo.Business.IProxyRedirectUrl>(); } }

        ICriteria IBelriZoModelReaderBase.ProxyRedirectUrlCriteriaQuery() {
            // Starts with no restrictions; callers narrow it themselves.
            return _repo.Criteria<BelriZo.Business.IProxyRedirectUrl>(new ICriterion[0]);
        }
        System.Collections.Generic.IReadOnlyList<BelriZo.Business.IProxyRedirectUrl> IBelriZoModelReaderBase.ListProxyRedirectUrls() {
            // The list is wrapped in a read-only view, so callers cannot change it through the
            // returned value.
            return new System.Collections.ObjectModel.ReadOnlyCollection<BelriZo.Business.IProxyRedirectUrl>(_repo.List<BelriZo.Business.IProxyRedirectUrl>());
        }
        bool IBelriZoModelReaderBase.AnyProxyRedirectUrls() {
            return _repo.Any<BelriZo.Business.IProxyRedirectUrl>();
        }
        long IBelriZoModelReaderBase.CountProxyRedirectUrls() {
            return _repo.Count<BelriZo.Business.IProxyRedirectUrl>();
        }
        BelriZo.Business.IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl() {

            return _repo.Single<BelriZo.Business.IProxyRedirectUrl>();
        }
        BelriZo.Business.IProxyRedirectUrl IBelriZoModelReaderBase.SingleProxyRedirectUrl(Guid id) {
            // An unknown id yields a fresh instance from New rather than null. Use
            // SingleOrDefaultProxyRedirectUrl when absence must be detected.
            return _repo.SingleOrDefault<BelriZo.Business.IProxyRedirectUrl>(id) ?? _repo.New<BelriZo.Business.IProxyRedirectUrl>();
        }
        BelriZo.Business.IProxyRedirectUrl IBelriZoModelReaderBase.SingleOrDefaultProxyRedirectUrl(Guid id) {
            return _repo.SingleOrDefault<BelriZo.Business.IProxyRedirectUrl>(id);
        }
        BelriZo.Business.IProxyRedirectUrl IBelriZoModelReaderBase.NewProxyRedirectUrl() {
            return _repo.New<BelriZo.Business.IProxyRedirectUrl>();
        }

        #endregion

        #region IBelriZoModelReader

        BelriZo.Business.IProxyRedirectUrl IBelriZoModelReader.ProxyRedirectUrlProxy(Guid id) {
            return _repo.GetProxy<BelriZo.Business.IProxyRedirectUrl>(id);
        }

        /// <summary>
        /// Audit reading always throws in this adapter.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetProxyRedirectUrlRevisions(Guid id) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        BelriZo.Business.IProxyRedirectUrl IBelriZoModelReader.SingleProxyRedirectUrlAtRevision(Guid id, long revision) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyRedirectUrls(bool entitiesOnly, bool includeDeleted) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryProxyRedirectUrlsAtRevision(long revision, bool includeUnchanged) {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        #endregion

        #region IBelriZoModelWriter

        void IBelriZoModelWriterBase.Create(BelriZo.Business.IProxyRedirectUrl entity) {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(BelriZo.Business.IProxyRedirectUrl entity) {

            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(BelriZo.Business.IProxyRedirectUrl entity) {

            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteProxyRedirectUrlById(Guid id) {
            // The lookup goes through Single, so the id is expected to exist. The delete is not
            // flushed here.
            BelriZo.Business.IProxyRedirectUrl entity = _repo.Single<BelriZo.Business.IProxyRedirectUrl>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(BelriZo.Business.IProxyRedirectUrl entity, Guid id) {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IProxyRedirectUrl entity) {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(BelriZo.Business.IProxyRedirectUrl entity, Guid id) {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(BelriZo.Business.IProxyRedirectUrl entity) {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(BelriZo.Business.IProxyRedirectUrl entity) {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(BelriZo.Business.IProxyRedirectUrl entity) {
            _repo.SaveAndFlush(entity);
        }

        BelriZo.Business.IProxyRedirectUrl IBelriZoModelWriter.Merge(BelriZo.Business.IProxyRedirectUrl entity) {
            return _repo.Merge(entity);
        }

        BelriZo.Business.IProxyRedirectUrl IBelriZoModelWriter.MergeAndFlush(BelriZo.Business.IProxyRedirectUrl entity) {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(BelriZo.Business.IProxyRedirectUrl entity) {
            _repo.DeleteAndFlush(entity);
        }

        /// <summary>
        /// The entity is loaded by id through Single, deleted, and then flushed, so the delete is
        /// written before the method returns.
        /// </summary>
        void IBelriZoModelWriter.DeleteProxyRedirectUrlByIdAndFlush(Guid id) {
            BelriZo.Business.IProxyRedirectUrl entity = _repo.Single<BelriZo.Business.IProxyRedirectUrl>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        #endregion
    }
}
