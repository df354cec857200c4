/*
 * Adapts a DataRepository to the templating model reader and writer interfaces, so code that holds
 * only a repository can use the typed templating API. Every member is an explicit interface
 * implementation that forwards to the one wrapped repository, for both ITemplate and
 * ITemplateContent. The adapter keeps no state beyond that reference. Commit and FlushAndCommit
 * throw and Dispose does nothing, so committing and the repository's lifetime stay with whoever
 * created it. DataRepostoryExtensions.CreateTemplatingModelWriter is the public way to obtain one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate;
using MelveTec;
using MelveTec.Typed;

namespace Pleasant.Templating
{
    [Obsolete("Inject the typed repository factory directly.")]
    internal sealed class DataRepositoryTemplatingModelWriter 
        : ITemplatingModelWriter
    {
        /// <summary>
        /// The single repository that every member forwards to; it is set once in the constructor
        /// and never replaced.
        /// </summary>
        private readonly DataRepository _repo;

        /// <summary>
        /// A null repository is rejected at construction, so no forwarding call can later meet a
        /// null reference here.
        /// </summary>
        public DataRepositoryTemplatingModelWriter(DataRepository repo)
        {
            if (repo == null)
            {
                throw new ArgumentNullException("repo");
            }
            _repo = repo;
        }

	
		/// <summary>
		/// There is no backing cache in this adapter, so reading Cache always throws
		/// NotImplementedException.
		/// </summary>
		IDictionary<object, object> IReaderBase.Cache { get { throw new NotImplementedException(); } }
		/// <summary>
		/// Passes the repository's isolation level through unchanged, including null.
		/// </summary>
		IsolationLevel? IReaderBase.TransactionIsolationLevel { get { return _repo.TransactionIsolationLevel; } }
		/// <summary>
		/// Each HqlQuery overload maps to a Hql call; the positional and named-parameter forms move
		/// the mode to the first argument.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery) { return _repo.Hql(hqlQuery); }
		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters) { return _repo.Hql(mode, hqlQuery, parameters); }
		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters) { return _repo.Hql(mode, hqlQuery, namedParameters); }
		/// <summary>
		/// Commit always throws, as FlushAndCommit does below; the message names the
		/// TransactionDataScope or the transaction's creator as the party that commits.
		/// </summary>
		void IWriterBase.Commit() { throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper."); }
		/// <summary>
		/// The result of DeleteUsingHql is not read, so the returned count is always 0 whatever
		/// number of rows the query removes.
		/// </summary>
		int IWriter.HqlDelete(string hqlQuery) { _repo.DeleteUsingHql(hqlQuery); return 0; }
		void IWriter.Flush() { _repo.Flush(); }
		void IWriter.FlushAndCommit() { throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper."); }
		/// <summary>
		/// Disposing the adapter leaves the wrapped repository untouched, so the repository is
		/// still usable afterwards.
		/// </summary>
		void IDisposable.Dispose() { }


        IQueryable<ITemplate> ITemplatingModelReaderBase.Templates { get { return _repo.Linq<ITemplate>(); } }
        ICriteria ITemplatingModelReaderBase.TemplateCriteriaQuery()    { return _repo.Criteria<ITemplate>(); }
        /// <summary>
        /// The repository's list is wrapped in a ReadOnlyCollection, which is a read-only view over
        /// that list rather than a copy.
        /// </summary>
        IReadOnlyList<ITemplate> ITemplatingModelReaderBase.ListTemplates() { return new System.Collections.ObjectModel.ReadOnlyCollection<ITemplate>(_repo.List<ITemplate>()); }
        bool ITemplatingModelReaderBase.AnyTemplates() { return _repo.Any<ITemplate>(); }
        long ITemplatingModelReaderBase.CountTemplates() { return _repo.Count<ITemplate>(); }

        ITemplate ITemplatingModelReaderBase.SingleTemplate() { return _repo.Single<ITemplate>(); }
        /// <summary>
        /// Unlike SingleOrDefaultTemplate, a null lookup result falls through the ?? to _repo.New,
        /// so a miss yields a fresh instance instead of null.
        /// </summary>
        ITemplate ITemplatingModelReaderBase.SingleTemplate(Guid id) { return _repo.SingleOrDefault<ITemplate>(id) ?? _repo.New<ITemplate>(); }
        ITemplate ITemplatingModelReaderBase.SingleOrDefaultTemplate(Guid id) { return _repo.SingleOrDefault<ITemplate>(id); }        
        ITemplate ITemplatingModelReaderBase.NewTemplate() { return _repo.New<ITemplate>(); } 
        ITemplate ITemplatingModelReader.TemplateProxy(Guid id) { return _repo.GetProxy<ITemplate>(id); }

        void ITemplatingModelWriterBase.Create(ITemplate entity) { _repo.Create(entity); }
        void ITemplatingModelWriterBase.Update(ITemplate entity) { _repo.Update(entity); }
        void ITemplatingModelWriterBase.Delete(ITemplate entity) { _repo.Delete(entity); }
        /// <summary>
        /// Deleting by id first loads the entity with Single and then passes it to Delete; no flush
        /// follows, unlike DeleteTemplateByIdAndFlush.
        /// </summary>
        void ITemplatingModelWriterBase.DeleteTemplateById(Guid id) { var entity = _repo.Single<ITemplate>(id); _repo.Delete(entity); }

        void ITemplatingModelWriter.Create(ITemplate entity, System.Guid id) { _repo.Create(entity, id); }
        void ITemplatingModelWriter.CreateAndFlush(ITemplate entity) { _repo.CreateAndFlush(entity); }
        void ITemplatingModelWriter.CreateAndFlush(ITemplate entity, System.Guid id) { _repo.CreateAndFlush<ITemplate>(entity, id); }
        void ITemplatingModelWriter.UpdateAndFlush(ITemplate entity) { _repo.UpdateAndFlush(entity); }
        void ITemplatingModelWriter.Save(ITemplate entity) { _repo.Save(entity); }
        void ITemplatingModelWriter.SaveAndFlush(ITemplate entity) { _repo.SaveAndFlush(entity); }
        ITemplate ITemplatingModelWriter.Merge(ITemplate entity) { return _repo.Merge(entity); }
        ITemplate ITemplatingModelWriter.MergeAndFlush(ITemplate entity) { return _repo.MergeAndFlush(entity); }
        void ITemplatingModelWriter.DeleteAndFlush(ITemplate entity) { _repo.DeleteAndFlush(entity); }
        /// <summary>
        /// Runs the same lookup and delete as DeleteTemplateById, then calls Flush, in that order.
        /// </summary>
        void ITemplatingModelWriter.DeleteTemplateByIdAndFlush(Guid id) { var entity = _repo.Single<ITemplate>(id); _repo.Delete(entity); _repo.Flush(); }

        /// <summary>
        /// The parameterless overload locks at TableLockLevel.Write.
        /// </summary>
        void ITemplatingModelWriter.LockTemplateTable() { _repo.Lock<ITemplate>(TableLockLevel.Write); }
        void ITemplatingModelWriter.LockTemplateTable(TableLockLevel lockLevel) { _repo.Lock<ITemplate>(lockLevel); }
        /// <summary>
        /// From here the same forwarding pattern repeats for ITemplateContent. It has the same New
        /// fallback in SingleTemplateContent(Guid) and the same Write default for the table lock.
        /// </summary>
        IQueryable<ITemplateContent> ITemplatingModelReaderBase.TemplateContents { get { return _repo.Linq<ITemplateContent>(); } }
        ICriteria ITemplatingModelReaderBase.TemplateContentCriteriaQuery()    { return _repo.Criteria<ITemplateContent>(); }
        IReadOnlyList<ITemplateContent> ITemplatingModelReaderBase.ListTemplateContents() { return new System.Collections.ObjectModel.ReadOnlyCollection<ITemplateContent>(_repo.List<ITemplateContent>()); }
        bool ITemplatingModelReaderBase.AnyTemplateContents() { return _repo.Any<ITemplateContent>(); }
        long ITemplatingModelReaderBase.CountTemplateContents() { return _repo.Count<ITemplateContent>(); }

        ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent() { return _repo.Single<ITemplateContent>(); }
        ITemplateContent ITemplatingModelReaderBase.SingleTemplateContent(Guid id) { return _repo.SingleOrDefault<ITemplateContent>(id) ?? _repo.New<ITemplateContent>(); }
        ITemplateContent ITemplatingModelReaderBase.SingleOrDefaultTemplateContent(Guid id) { return _repo.SingleOrDefault<ITemplateContent>(id); }        
        ITemplateContent ITemplatingModelReaderBase.NewTemplateContent() { return _repo.New<ITemplateContent>(); } 
        ITemplateContent ITemplatingModelReader.TemplateContentProxy(Guid id) { return _repo.GetProxy<ITemplateContent>(id); }

        void ITemplatingModelWriterBase.Create(ITemplateContent entity) { _repo.Create(entity); }
        void ITemplatingModelWriterBase.Update(ITemplateContent entity) { _repo.Update(entity); }
        void ITemplatingModelWriterBase.Delete(ITemplateContent entity) { _repo.Delete(entity); }
        /// <summary>
        /// As with templates, this looks up with Single and then deletes, without flushing.
        /// </summary>
        void ITemplatingModelWriterBase.DeleteTemplateContentById(Guid id) { var entity = _repo.Single<ITemplateContent>(id); _repo.Delete(entity); }

        void ITemplatingModelWriter.Create(ITemplateContent entity, System.Guid id) { _repo.Create(entity, id); }
        void ITemplatingModelWriter.CreateAndFlush(ITemplateContent entity) { _repo.CreateAndFlush(entity); }
        void ITemplatingModelWriter.CreateAndFlush(ITemplateContent entity, System.Guid id) { _repo.CreateAndFlush<ITemplateContent>(entity, id); }
        void ITemplatingModelWriter.UpdateAndFlush(ITemplateContent entity) { _repo.UpdateAndFlush(entity); }
        void ITemplatingModelWriter.Save(ITemplateContent entity) { _repo.Save(entity); }
        void ITemplatingModelWriter.SaveAndFlush(ITemplateContent entity) { _repo.SaveAndFlush(entity); }
        ITemplateContent ITemplatingModelWriter.Merge(ITemplateContent entity) { return _repo.Merge(entity); }
        ITemplateContent ITemplatingModelWriter.MergeAndFlush(ITemplateContent entity) { return _repo.MergeAndFlush(entity); }
        void ITemplatingModelWriter.DeleteAndFlush(ITemplateContent entity) { _repo.DeleteAndFlush(entity); }
        /// <summary>
        /// Lookup, delete, then Flush, mirroring DeleteTemplateByIdAndFlush.
        /// </summary>
        void ITemplatingModelWriter.DeleteTemplateContentByIdAndFlush(Guid id) { var entity = _repo.Single<ITemplateContent>(id); _repo.Delete(entity); _repo.Flush(); }

        void ITemplatingModelWriter.LockTemplateContentTable() { _repo.Lock<ITemplateContent>(TableLockLevel.Write); }
        /// <summary>
        /// The caller's lock level is passed through unchanged.
        /// </summary>
        void ITemplatingModelWriter.LockTemplateContentTable(TableLockLevel lockLevel) { _repo.Lock<ITemplateContent>(lockLevel); }
    }

    /// <summary>
    /// The adapter class is internal, so this extension is the way for outside code to wrap a
    /// repository.
    /// </summary>
    public static class DataRepostoryExtensions
    {
        [Obsolete("Inject the typed repository factory directly.")]
        public static ITemplatingModelWriter CreateTemplatingModelWriter(this DataRepository repo)
        {
            // Null is rejected here with the same ArgumentNullException the constructor would
            // raise.
            if (repo == null)
            {
                throw new ArgumentNullException("repo");
            }
            return new DataRepositoryTemplatingModelWriter(repo);
        }
    }
}
