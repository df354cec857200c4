/*
 * Implements the typed reader and writer interfaces for install, IP filtering policy, logging
 * filter, notification, notification trigger, notify action and password profile entities. Most
 * members forward to the shared _repo field with one generic call, using the entity interface as
 * the type argument. Every member is an explicit interface implementation, so it can be reached
 * only through an IBelriZoModelReaderBase, IBelriZoModelReader, IBelriZoModelWriterBase or
 * IBelriZoModelWriter reference, never through the class type. The ById deletes load the entity
 * before deleting it, and their AndFlush forms then call Flush. Audit history reads throw
 * NotImplementedException without touching _repo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NHibernate;
using NHibernate.Envers.Query;
using MelveTec;
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Compatibility wrapper around the legacy DataRepository for typed writer interfaces.
    /// </summary>
    internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
    {
        /// <summary>
        /// Loads the Install with _repo.Single, deletes it, then flushes. Flush must come after
        /// Delete so the removal is pushed within this call. Whatever _repo.Single does for an
        /// unknown id happens before anything is deleted.
        /// </summary>
        void IBelriZoModelWriter.DeleteInstallByIdAndFlush(Guid id)
        {
            var entity = _repo.Single<IInstall>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        /// <summary>
        /// The parameterless overload always asks for TableLockLevel.Write. Callers that need
        /// another level use the overload that takes a TableLockLevel.
        /// </summary>
        void IBelriZoModelWriter.LockInstallTable()
        {
            _repo.Lock<IInstall>(TableLockLevel.Write);
        }

        /// <summary>
        /// Passes the caller's lock level to _repo.Lock unchanged; the IInstall type argument
        /// selects the table.
        /// </summary>
        void IBelriZoModelWriter.LockInstallTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IInstall>(lockLevel);
        }

        /// <summary>
        /// Each get calls _repo.Linq again and returns an IQueryable, so filters the caller
        /// composes on it are not run here and nothing is cached in this class.
        /// </summary>
        IQueryable<IIpFilteringPolicy> IBelriZoModelReaderBase.IpFilteringPolicies
        {
            get { return _repo.Linq<IIpFilteringPolicy>(); }
        }

        /// <summary>
        /// Returns a fresh NHibernate ICriteria for the policy type; the caller adds restrictions
        /// and executes it.
        /// </summary>
        ICriteria IBelriZoModelReaderBase.IpFilteringPolicyCriteriaQuery()
        {
            return _repo.Criteria<IIpFilteringPolicy>();
        }

        IReadOnlyList<IIpFilteringPolicy> IBelriZoModelReaderBase.ListIpFilteringPolicies()
        {
            // ReadOnlyCollection wraps the list from _repo.List without copying it, so callers
            // cannot add or remove items through the returned IReadOnlyList.
            return new ReadOnlyCollection<IIpFilteringPolicy>(_repo.List<IIpFilteringPolicy>());
        }

        /// <summary>
        /// No filter is applied here, so the answer covers whatever _repo.Any sees for the whole
        /// policy type.
        /// </summary>
        bool IBelriZoModelReaderBase.AnyIpFilteringPolicies()
        {
            return _repo.Any<IIpFilteringPolicy>();
        }

        long IBelriZoModelReaderBase.CountIpFilteringPolicies()
        {
            return _repo.Count<IIpFilteringPolicy>();
        }

        /// <summary>
        /// No id or filter is passed, so the result for zero or several stored policies is decided
        /// entirely by _repo.Single.
        /// </summary>
        IIpFilteringPolicy IBelriZoModelReaderBase.SingleIpFilteringPolicy()
        {
            return _repo.Single<IIpFilteringPolicy>();
        }

        IIpFilteringPolicy IBelriZoModelReaderBase.SingleIpFilteringPolicy(Guid id)
        {
            // A null from SingleOrDefault is replaced with the result of _repo.New. For example,
            // an id with no match returns a new policy instance instead of null, so a null check
            // cannot detect absence; use SingleOrDefaultIpFilteringPolicy for that.
            var entity = _repo.SingleOrDefault<IIpFilteringPolicy>(id);
            return entity ?? _repo.New<IIpFilteringPolicy>();
        }

        IIpFilteringPolicy IBelriZoModelReaderBase.SingleOrDefaultIpFilteringPolicy(Guid id)
        {
            // Returns the lookup result as is, including null, with none of the New fallback used
            // by SingleIpFilteringPolicy(Guid).
            return _repo.SingleOrDefault<IIpFilteringPolicy>(id);
        }

        IIpFilteringPolicy IBelriZoModelReaderBase.NewIpFilteringPolicy()
        {
            return _repo.New<IIpFilteringPolicy>();
        }

        /// <summary>
        /// Returns _repo.GetProxy for the id directly, with no null check or New fallback.
        /// </summary>
        IIpFilteringPolicy IBelriZoModelReader.IpFilteringPolicyProxy(Guid id)
        {
            return _repo.GetProxy<IIpFilteringPolicy>(id);
        }

        /// <summary>
        /// Every audit history read in this wrapper throws NotImplementedException, because the
        /// legacy repository offers no revision access. Callers that need Envers history must use a
        /// different IBelriZoModelReader implementation.
        /// </summary>
        IEnumerable<long> IBelriZoModelReader.GetIpFilteringPolicyRevisions(Guid id)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// The id and revision arguments are never read; the exception is raised before any _repo
        /// access.
        /// </summary>
        IIpFilteringPolicy IBelriZoModelReader.SingleIpFilteringPolicyAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfIpFilteringPolicies(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryIpFilteringPoliciesAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        /// <summary>
        /// Create, Update and Delete on the base interface make no Flush call here. Use an AndFlush
        /// variant or a separate flush when the change must be written within the same call.
        /// </summary>
        void IBelriZoModelWriterBase.Create(IIpFilteringPolicy entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(IIpFilteringPolicy entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(IIpFilteringPolicy entity)
        {
            _repo.Delete(entity);
        }

        /// <summary>
        /// Loads with _repo.Single rather than SingleOrDefault, so a missing id is handled by
        /// Single instead of the New fallback. No flush follows the delete.
        /// </summary>
        void IBelriZoModelWriterBase.DeleteIpFilteringPolicyById(Guid id)
        {
            var entity = _repo.Single<IIpFilteringPolicy>(id);
            _repo.Delete(entity);
        }

        /// <summary>
        /// The caller supplies the identifier, which is forwarded with the entity as the second
        /// argument to _repo.Create.
        /// </summary>
        void IBelriZoModelWriter.Create(IIpFilteringPolicy entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        /// <summary>
        /// Creation and flush happen inside a single _repo call, whereas the ById AndFlush deletes
        /// make separate Delete and Flush calls.
        /// </summary>
        void IBelriZoModelWriter.CreateAndFlush(IIpFilteringPolicy entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(IIpFilteringPolicy entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(IIpFilteringPolicy entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(IIpFilteringPolicy entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(IIpFilteringPolicy entity)
        {
            _repo.SaveAndFlush(entity);
        }

        /// <summary>
        /// Returns whatever _repo.Merge gives back rather than the argument, so callers should
        /// continue with the returned reference.
        /// </summary>
        IIpFilteringPolicy IBelriZoModelWriter.Merge(IIpFilteringPolicy entity)
        {
            return _repo.Merge(entity);
        }

        IIpFilteringPolicy IBelriZoModelWriter.MergeAndFlush(IIpFilteringPolicy entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(IIpFilteringPolicy entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteIpFilteringPolicyByIdAndFlush(Guid id)
        {
            // Same three steps as the Install delete: look up with Single, Delete, then Flush, in
            // that order.
            var entity = _repo.Single<IIpFilteringPolicy>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockIpFilteringPolicyTable()
        {
            // Defaults to a write lock on the policy table.
            _repo.Lock<IIpFilteringPolicy>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockIpFilteringPolicyTable(TableLockLevel lockLevel)
        {
            _repo.Lock<IIpFilteringPolicy>(lockLevel);
        }

        /// <summary>
        /// Logging filter members follow the same forwarding pattern as the policy members, with
        /// ILoggingFilter as the type argument.
        /// </summary>
        IQueryable<ILoggingFilter> IBelriZoModelReaderBase.LoggingFilters
        {
            get { return _repo.Linq<ILoggingFilter>(); }
        }

        ICriteria IBelriZoModelReaderBase.LoggingFilterCriteriaQuery()
        {
            return _repo.Criteria<ILoggingFilter>();
        }

        IReadOnlyList<ILoggingFilter> IBelriZoModelReaderBase.ListLoggingFilters()
        {
            // The wrapper is a read-only view over the list _repo.List returned, not a copy.
            return new ReadOnlyCollection<ILoggingFilter>(_repo.List<ILoggingFilter>());
        }

        bool IBelriZoModelReaderBase.AnyLoggingFilters()
        {
            return _repo.Any<ILoggingFilter>();
        }

        long IBelriZoModelReaderBase.CountLoggingFilters()
        {
            return _repo.Count<ILoggingFilter>();
        }

        ILoggingFilter IBelriZoModelReaderBase.SingleLoggingFilter()
        {
            return _repo.Single<ILoggingFilter>();
        }

        ILoggingFilter IBelriZoModelReaderBase.SingleLoggingFilter(Guid id)
        {
            // A missing logging filter yields a new instance from _repo.New rather than null;
            // callers who must tell the two cases apart call SingleOrDefaultLoggingFilter.
            var entity = _repo.SingleOrDefault<ILoggingFilter>(id);
            return entity ?? _repo.New<ILoggingFilter>();
        }

        ILoggingFilter IBelriZoModelReaderBase.SingleOrDefaultLoggingFilter(Guid id)
        {
            return _repo.SingleOrDefault<ILoggingFilter>(id);
        }

        ILoggingFilter IBelriZoModelReaderBase.NewLoggingFilter()
        {
            return _repo.New<ILoggingFilter>();
        }

        ILoggingFilter IBelriZoModelReader.LoggingFilterProxy(Guid id)
        {
            return _repo.GetProxy<ILoggingFilter>(id);
        }

        IEnumerable<long> IBelriZoModelReader.GetLoggingFilterRevisions(Guid id)
        {
            // Throws unconditionally, like the policy history reads; the id is ignored.
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        ILoggingFilter IBelriZoModelReader.SingleLoggingFilterAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfLoggingFilters(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryLoggingFiltersAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        void IBelriZoModelWriterBase.Create(ILoggingFilter entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(ILoggingFilter entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(ILoggingFilter entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteLoggingFilterById(Guid id)
        {
            // Deletes only after Single has resolved the entity, and does not flush.
            var entity = _repo.Single<ILoggingFilter>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(ILoggingFilter entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(ILoggingFilter entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(ILoggingFilter entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(ILoggingFilter entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(ILoggingFilter entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(ILoggingFilter entity)
        {
            _repo.SaveAndFlush(entity);
        }

        ILoggingFilter IBelriZoModelWriter.Merge(ILoggingFilter entity)
        {
            return _repo.Merge(entity);
        }

        ILoggingFilter IBelriZoModelWriter.MergeAndFlush(ILoggingFilter entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(ILoggingFilter entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteLoggingFilterByIdAndFlush(Guid id)
        {
            // The Flush after Delete writes the removal within this call; without it the delete
            // stays unflushed, as with DeleteLoggingFilterById.
            var entity = _repo.Single<ILoggingFilter>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockLoggingFilterTable()
        {
            // Write is the fixed level for the parameterless lock overload.
            _repo.Lock<ILoggingFilter>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockLoggingFilterTable(TableLockLevel lockLevel)
        {
            _repo.Lock<ILoggingFilter>(lockLevel);
        }

        /// <summary>
        /// Notification members repeat the same pattern with INotification as the type argument.
        /// </summary>
        IQueryable<INotification> IBelriZoModelReaderBase.Notifications
        {
            get { return _repo.Linq<INotification>(); }
        }

        ICriteria IBelriZoModelReaderBase.NotificationCriteriaQuery()
        {
            return _repo.Criteria<INotification>();
        }

        IReadOnlyList<INotification> IBelriZoModelReaderBase.ListNotifications()
        {
            // Callers get a read-only wrapper, so they cannot change the membership of the
            // returned list.
            return new ReadOnlyCollection<INotification>(_repo.List<INotification>());
        }

        bool IBelriZoModelReaderBase.AnyNotifications()
        {
            return _repo.Any<INotification>();
        }

        long IBelriZoModelReaderBase.CountNotifications()
        {
            return _repo.Count<INotification>();
        }

        INotification IBelriZoModelReaderBase.SingleNotification()
        {
            return _repo.Single<INotification>();
        }

        INotification IBelriZoModelReaderBase.SingleNotification(Guid id)
        {
            // Falls back to _repo.New when no notification matches the id, so the result is a new
            // instance rather than null for unknown ids.
            var entity = _repo.SingleOrDefault<INotification>(id);
            return entity ?? _repo.New<INotification>();
        }

        INotification IBelriZoModelReaderBase.SingleOrDefaultNotification(Guid id)
        {
            return _repo.SingleOrDefault<INotification>(id);
        }

        INotification IBelriZoModelReaderBase.NewNotification()
        {
            return _repo.New<INotification>();
        }

        INotification IBelriZoModelReader.NotificationProxy(Guid id)
        {
            return _repo.GetProxy<INotification>(id);
        }

        IEnumerable<long> IBelriZoModelReader.GetNotificationRevisions(Guid id)
        {
            // History for notifications is unavailable through this wrapper; the call throws
            // before touching _repo.
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        INotification IBelriZoModelReader.SingleNotificationAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfNotifications(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryNotificationsAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        void IBelriZoModelWriterBase.Create(INotification entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(INotification entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(INotification entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteNotificationById(Guid id)
        {
            // The two-step lookup and delete means a failed lookup stops the method before Delete
            // runs.
            var entity = _repo.Single<INotification>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(INotification entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(INotification entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(INotification entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(INotification entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(INotification entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(INotification entity)
        {
            _repo.SaveAndFlush(entity);
        }

        INotification IBelriZoModelWriter.Merge(INotification entity)
        {
            return _repo.Merge(entity);
        }

        INotification IBelriZoModelWriter.MergeAndFlush(INotification entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(INotification entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteNotificationByIdAndFlush(Guid id)
        {
            // Delete is issued before Flush so the flush includes it.
            var entity = _repo.Single<INotification>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockNotificationTable()
        {
            // Uses TableLockLevel.Write when the caller gives no level.
            _repo.Lock<INotification>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockNotificationTable(TableLockLevel lockLevel)
        {
            _repo.Lock<INotification>(lockLevel);
        }

        /// <summary>
        /// Notification trigger members use INotificationTrigger as the type argument but are
        /// otherwise identical in shape.
        /// </summary>
        IQueryable<INotificationTrigger> IBelriZoModelReaderBase.NotificationTriggers
        {
            get { return _repo.Linq<INotificationTrigger>(); }
        }

        ICriteria IBelriZoModelReaderBase.NotificationTriggerCriteriaQuery()
        {
            return _repo.Criteria<INotificationTrigger>();
        }

        IReadOnlyList<INotificationTrigger> IBelriZoModelReaderBase.ListNotificationTriggers()
        {
            return new ReadOnlyCollection<INotificationTrigger>(_repo.List<INotificationTrigger>());
        }

        bool IBelriZoModelReaderBase.AnyNotificationTriggers()
        {
            return _repo.Any<INotificationTrigger>();
        }

        long IBelriZoModelReaderBase.CountNotificationTriggers()
        {
            return _repo.Count<INotificationTrigger>();
        }

        INotificationTrigger IBelriZoModelReaderBase.SingleNotificationTrigger()
        {
            return _repo.Single<INotificationTrigger>();
        }

        INotificationTrigger IBelriZoModelReaderBase.SingleNotificationTrigger(Guid id)
        {
            // An unmatched id returns a new trigger from _repo.New, not null.
            var entity = _repo.SingleOrDefault<INotificationTrigger>(id);
            return entity ?? _repo.New<INotificationTrigger>();
        }

        INotificationTrigger IBelriZoModelReaderBase.SingleOrDefaultNotificationTrigger(Guid id)
        {
            return _repo.SingleOrDefault<INotificationTrigger>(id);
        }

        INotificationTrigger IBelriZoModelReaderBase.NewNotificationTrigger()
        {
            return _repo.New<INotificationTrigger>();
        }

        INotificationTrigger IBelriZoModelReader.NotificationTriggerProxy(Guid id)
        {
            return _repo.GetProxy<INotificationTrigger>(id);
        }

        IEnumerable<long> IBelriZoModelReader.GetNotificationTriggerRevisions(Guid id)
        {
            // Always throws NotImplementedException; the id argument is unused.
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        INotificationTrigger IBelriZoModelReader.SingleNotificationTriggerAtRevision(Guid id, long revision)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryRevisionsOfNotificationTriggers(bool entitiesOnly, bool includeDeleted)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        IAuditQuery IBelriZoModelReader.QueryNotificationTriggersAtRevision(long revision, bool includeUnchanged)
        {
            throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
        }

        void IBelriZoModelWriterBase.Create(INotificationTrigger entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(INotificationTrigger entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(INotificationTrigger entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteNotificationTriggerById(Guid id)
        {
            // Resolves with Single first; no flush follows.
            var entity = _repo.Single<INotificationTrigger>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(INotificationTrigger entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(INotificationTrigger entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(INotificationTrigger entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(INotificationTrigger entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(INotificationTrigger entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(INotificationTrigger entity)
        {
            _repo.SaveAndFlush(entity);
        }

        INotificationTrigger IBelriZoModelWriter.Merge(INotificationTrigger entity)
        {
            return _repo.Merge(entity);
        }

        INotificationTrigger IBelriZoModelWriter.MergeAndFlush(INotificationTrigger entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(INotificationTrigger entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteNotificationTriggerByIdAndFlush(Guid id)
        {
            // Flushes after the delete so the removal is written in this call.
            var entity = _repo.Single<INotificationTrigger>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockNotificationTriggerTable()
        {
            // Defaults to a write lock on the trigger table.
            _repo.Lock<INotificationTrigger>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockNotificationTriggerTable(TableLockLevel lockLevel)
        {
            _repo.Lock<INotificationTrigger>(lockLevel);
        }

        /// <summary>
        /// Notify action members follow the same forwarding pattern with INotifyAction as the type
        /// argument.
        /// </summary>
        IQueryable<INotifyAction> IBelriZoModelReaderBase.NotifyActions
        {
            get { return _repo.Linq<INotifyAction>(); }
        }

        ICriteria IBelriZoModelReaderBase.NotifyActionCriteriaQuery()
        {
            return _repo.Criteria<INotifyAction>();
        }

        IReadOnlyList<INotifyAction> IBelriZoModelReaderBase.ListNotifyActions()
        {
            return new ReadOnlyCollection<INotifyAction>(_repo.List<INotifyAction>());
        }

        bool IBelriZoModelReaderBase.AnyNotifyActions()
        {
            return _repo.Any<INotifyAction>();
        }

        long IBelriZoModelReaderBase.CountNotifyActions()
        {
            return _repo.Count<INotifyAction>();
        }

        INotifyAction IBelriZoModelReaderBase.SingleNotifyAction()
        {
            return _repo.Single<INotifyAction>();
        }

        INotifyAction IBelriZoModelReaderBase.SingleNotifyAction(Guid id)
        {
            // Replaces a null lookup with a new instance from _repo.New. For example, asking for
            // an id with no row returns a new action that this code does not tie to that id.
            var entity = _repo.SingleOrDefault<INotifyAction>(id);
            return entity ?? _repo.New<INotifyAction>();
        }

        INotifyAction IBelriZoModelReaderBase.SingleOrDefaultNotifyAction(Guid id)
        {
            return _repo.SingleOrDefault<INotifyAction>(id);
        }

        INotifyAction IBelriZoModelReaderBase.NewNotifyAction()
        {
            return _repo.New<INotifyAction>();
        }

        INotifyAction IBelriZoModelReader.NotifyActionProxy(Guid id)
        {
            return _repo.GetProxy<INotifyAction>(id);
        }

        void IBelriZoModelWriterBase.Create(INotifyAction entity)
        {
            _repo.Create(entity);
        }

        void IBelriZoModelWriterBase.Update(INotifyAction entity)
        {
            _repo.Update(entity);
        }

        void IBelriZoModelWriterBase.Delete(INotifyAction entity)
        {
            _repo.Delete(entity);
        }

        void IBelriZoModelWriterBase.DeleteNotifyActionById(Guid id)
        {
            // Lookup precedes the delete, and no flush is made here.
            var entity = _repo.Single<INotifyAction>(id);
            _repo.Delete(entity);
        }

        void IBelriZoModelWriter.Create(INotifyAction entity, Guid id)
        {
            _repo.Create(entity, id);
        }

        void IBelriZoModelWriter.CreateAndFlush(INotifyAction entity)
        {
            _repo.CreateAndFlush(entity);
        }

        void IBelriZoModelWriter.CreateAndFlush(INotifyAction entity, Guid id)
        {
            _repo.CreateAndFlush(entity, id);
        }

        void IBelriZoModelWriter.UpdateAndFlush(INotifyAction entity)
        {
            _repo.UpdateAndFlush(entity);
        }

        void IBelriZoModelWriter.Save(INotifyAction entity)
        {
            _repo.Save(entity);
        }

        void IBelriZoModelWriter.SaveAndFlush(INotifyAction entity)
        {
            _repo.SaveAndFlush(entity);
        }

        INotifyAction IBelriZoModelWriter.Merge(INotifyAction entity)
        {
            return _repo.Merge(entity);
        }

        INotifyAction IBelriZoModelWriter.MergeAndFlush(INotifyAction entity)
        {
            return _repo.MergeAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteAndFlush(INotifyAction entity)
        {
            _repo.DeleteAndFlush(entity);
        }

        void IBelriZoModelWriter.DeleteNotifyActionByIdAndFlush(Guid id)
        {
            // Same Single, Delete, Flush order as the other ById AndFlush deletes.
            var entity = _repo.Single<INotifyAction>(id);
            _repo.Delete(entity);
            _repo.Flush();
        }

        void IBelriZoModelWriter.LockNotifyActionTable()
        {
            // The parameterless overload requests TableLockLevel.Write.
            _repo.Lock<INotifyAction>(TableLockLevel.Write);
        }

        void IBelriZoModelWriter.LockNotifyActionTable(TableLockLevel lockLevel)
        {
            _repo.Lock<INotifyAction>(lockLevel);
        }

        /// <summary>
        /// Returns a new IQueryable over password profiles from _repo.Linq on each get.
        /// </summary>
        IQueryable<IPasswordProfile> IBelriZoModelReaderBase.PasswordProfiles
        {
            get { return _repo.Linq<IPasswordProfile>(); }
        }
    }
}
