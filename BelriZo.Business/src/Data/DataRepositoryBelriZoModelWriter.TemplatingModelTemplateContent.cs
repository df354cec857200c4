/*
 * Exposes an extension that wraps a DataRepository in the model writer, plus the writer's members
 * for ITemplateContent entities. Each member forwards straight to the wrapped _repo, keeping the
 * repository's own create, save, merge, delete, flush and lock semantics. The members are explicit
 * interface implementations, so callers reach them only through ITemplatingModelWriterBase or
 * ITemplatingModelWriter references. The by-id deletes first load the entity with Single, then
 * delete it.
 */
using System;
using System.Linq;
using Pleasant.Licensing;
using MelveTec.Typed;
using MelveTec;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using BeltaTor.Model;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
    public static class DataRepostoryExtensions
    {
        ///<deprecated-notice>Inject the typed repository factory directly.</deprecated-notice>
        [Obsolete("Inject the typed repository factory directly.")]
        public static IBelriZoModelWriter CreateBelriZoModelWriter(this DataRepository repo)
        {
            // Rejects null here, so the writer is never built around a missing repository.
            if (repo == null) throw new ArgumentNullException("repo");
            return new DataRepositoryBelriZoModelWriter(repo);
        }

    }

    sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
    {
        #region Templating entities CRUD extensions; uninherited
        /// <summary>
        /// Deletes without flushing, leaving the write to whatever flushes the repository later.
        /// </summary>
        void ITemplatingModelWriterBase.Delete(global::Pleasant.Templating.ITemplateContent entity)
        {
            _repo.Delete<global::Pleasant.Templating.ITemplateContent>(entity);
        }

        void ITemplatingModelWriterBase.DeleteTemplateContentById(Guid id)
        {
            // The repository's Delete takes an entity, so the id is first resolved to one with
            // Single.
            var item = _repo.Single<ITemplateContent>(id);
            _repo.Delete(item);
        }

        /// <summary>
        /// Creates the entity under the id the caller supplies.
        /// </summary>
        void ITemplatingModelWriter.Create(global::Pleasant.Templating.ITemplateContent entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void ITemplatingModelWriter.CreateAndFlush(global::Pleasant.Templating.ITemplateContent entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void ITemplatingModelWriter.CreateAndFlush(global::Pleasant.Templating.ITemplateContent entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void ITemplatingModelWriter.UpdateAndFlush(global::Pleasant.Templating.ITemplateContent entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void ITemplatingModelWriter.Save(global::Pleasant.Templating.ITemplateContent entity)
        {
            _repo.Save(entity);
        }

        void ITemplatingModelWriter.SaveAndFlush(global::Pleasant.Templating.ITemplateContent entity)
        {
            _repo.SaveAndFlush(entity);
        }

        global::Pleasant.Templating.ITemplateContent ITemplatingModelWriter.Merge(global::Pleasant.Templating.ITemplateContent entity)
        {
            // Hands back the repository's merge result to the caller.
            return _repo.Merge(entity);
        }

        global::Pleasant.Templating.ITemplateContent ITemplatingModelWriter.MergeAndFlush(global::Pleasant.Templating.ITemplateContent entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void ITemplatingModelWriter.DeleteAndFlush(global::Pleasant.Templating.ITemplateContent entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void ITemplatingModelWriter.DeleteTemplateContentByIdAndFlush(Guid id)
        {
            // Same lookup-then-delete as DeleteTemplateContentById, but followed by Flush so the
            // removal is written within this call.
            var item = _repo.Single<ITemplateContent>(id);
            _repo.Delete(item);
            _repo.Flush();
        }

        void ITemplatingModelWriter.LockTemplateContentTable()
        {
            // Locks the ITemplateContent table at the repository's default level. The overload
            // below takes an explicit TableLockLevel.
            _repo.Lock<ITemplateContent>();
        }

        void ITemplatingModelWriter.LockTemplateContentTable(TableLockLevel lockLevel)
        {
            _repo.Lock<ITemplateContent>(lockLevel);
        }
        #endregion
    }
}
