/*
 * Runs a bulk operation, or a preview of it, over the records whose ids are given, and leaves the
 * per-record work to subclasses. Both public entry points turn the ids into a query and load
 * shared data once for the whole batch. They then call the per-record overload for each record,
 * release the shared data in a finally block, and flush the repository. Only Execute raises the
 * start and complete events around the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Enterprise.Model;
using MelveTec;
using BeltaTor.Context;
using Pleasant.Extensions;

namespace BeltaTor.Enterprise.BulkActions
{
    public abstract class BulkAction<TEntity, TOptions, TAdditionalData, TPreview, TContext> : IBulkAction<TOptions, TPreview>
        where TEntity : class, IModellerRecordBase
        where TContext : class, IIdentityOperationContext
    {
        protected abstract void FireStartEvent(TContext context, TOptions options, int count);
        protected abstract void FireCompleteEvent(TContext context, TOptions options, int count);

        // Load data not assigned to an individual user.
        protected abstract TAdditionalData LoadAdditionalData(TContext context, DataRepository repo, TOptions options, IEnumerable<TEntity> entities);

        public IEnumerable<BulkExecuteResult> Execute(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> entityIds, TOptions options)
        {
            TContext typedContext = context.Convert<TContext>();
            // The query keeps only ids that match a stored record, so duplicate or unknown ids add
            // nothing: ids {a, a, b} where only a exists give a count of 1. Count, the loop and
            // LoadAdditionalData each receive this same query and may enumerate it again.
            IQueryable<TEntity> entities = repo.Linq<TEntity>().Where(u => entityIds.Contains(u.Id));
            int count = entities.Count();

            this.FireStartEvent(typedContext, options, count);

            TAdditionalData syncData = this.LoadAdditionalData(typedContext, repo, options, entities);
            List<BulkExecuteResult> results = new List<BulkExecuteResult>();
            try
            {
                foreach (TEntity user in entities)
                {
                    results.Add(this.Execute(typedContext, repo, user, options, syncData, entities));
                }
            }
            finally
            {
                // This runs even when a per-record call throws, but only after LoadAdditionalData
                // has returned. An exception still skips the flush and the complete event.
                this.CleanupAdditionalData(typedContext, syncData);
            }

            repo.Flush();

            this.FireCompleteEvent(typedContext, options, count);

            return results;
        }
        protected abstract BulkExecuteResult Execute(TContext context, DataRepository repo, TEntity entity, TOptions options, TAdditionalData additionalData, IEnumerable<TEntity> entities);

        public IEnumerable<TPreview> Preview(IIdentityOperationContext context, DataRepository repo, IEnumerable<Guid> entityIds, TOptions options)
        {
            TContext typedContext = context.Convert<TContext>();

            IQueryable<TEntity> entities = repo.Linq<TEntity>().Where(u => entityIds.Contains(u.Id));

            TAdditionalData syncData = this.LoadAdditionalData(typedContext, repo, options, entities);

            List<TPreview> results = new List<TPreview>();

            try
            {
                foreach (TEntity user in entities)
                {
                    results.Add(this.Preview(typedContext, repo, user, options, syncData, entities));
                }
            }
            finally
            {
                this.CleanupAdditionalData(typedContext, syncData);
            }

            repo.Flush();

            return results;
        }

        protected abstract TPreview Preview(TContext context, DataRepository repo, TEntity entity, TOptions options, TAdditionalData additionalData, IEnumerable<TEntity> entities);

        /// <summary>
        /// Does nothing by default; overrides release whatever LoadAdditionalData acquired.
        /// </summary>
        protected virtual void CleanupAdditionalData(TContext context, TAdditionalData data)
        {
        }
    }
}
