#pragma warning disable 1591

namespace BelriZo.Business.Data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using MelveTec;
	using MelveTec.Typed;
	using BeltaTor.Model;
	using Pleasant.Processing.Database;
	using Pleasant.Templating;
	using Pleasant.VirtualFileSystem;

	internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
	{
		#region Methods of IBelriZoModelReader

 		/// <summary>
 		/// Both bool flags go through in the same order to base.QueryRevisionsOfType. Because they
 		/// share a type, swapping them at a call site still compiles but silently changes the
 		/// query. The returned NHibernate Envers IAuditQuery is not executed here, so the caller
 		/// adds criteria and runs it.
 		/// </summary>
 		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfLoggingFilters(bool entitiesOnly, bool includeDeleted)
		{
			return base.QueryRevisionsOfType<Data.ILoggingFilter>(entitiesOnly, includeDeleted);
		}

		/// <summary>
		/// The revision is a long, the same type the Get...Revisions members return.
		/// includeUnchanged passes through untouched, and the audit query comes back unexecuted.
		/// </summary>
		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryLoggingFiltersAtRevision(long revision, bool includeUnchanged)
		{
			return base.QueryTypeAtRevision<Data.ILoggingFilter>(revision, includeUnchanged);
		}

		#endregion

		#region Methods of IBelriZoModelWriterBase

		/// <summary>
		/// entity is declared as Data.ILoggingFilter, so base.Create is bound at compile time
		/// against that static type, whatever runtime class the object has.
		/// </summary>
		void IBelriZoModelWriterBase.Create(Data.ILoggingFilter entity)
		{
			base.Create(entity);
		}

		/// <summary>
		/// Pairs with UpdateAndFlush further down, which differs only in calling
		/// base.UpdateAndFlush instead of base.Update.
		/// </summary>
		void IBelriZoModelWriterBase.Update(Data.ILoggingFilter entity)
		{
			base.Update(entity);
		}

		/// <summary>
		/// Takes the entity object itself, whereas DeleteLoggingFilterById below needs only its
		/// key.
		/// </summary>
		void IBelriZoModelWriterBase.Delete(Data.ILoggingFilter entity)
		{
			base.Delete(entity);
		}

		/// <summary>
		/// A Guid alone does not say which table it belongs to, so the explicit type argument on
		/// DeleteById is what picks logging filters. Changing it would target another entity type
		/// with the same id.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteLoggingFilterById(global::System.Guid id)
		{
			base.DeleteById<Data.ILoggingFilter>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriter

		/// <summary>
		/// Overloads the one-argument Create from IBelriZoModelWriterBase by also passing a
		/// caller-chosen Guid through to base.Create(entity, id). The two coexist because their
		/// parameter counts differ.
		/// </summary>
		void IBelriZoModelWriter.Create(Data.ILoggingFilter entity, global::System.Guid id)
		{
			base.Create(entity, id);
		}

		/// <summary>
		/// The AndFlush variant of Create; it calls base.CreateAndFlush rather than base.Create and
		/// adds nothing of its own.
		/// </summary>
		void IBelriZoModelWriter.CreateAndFlush(Data.ILoggingFilter entity)
		{
			base.CreateAndFlush(entity);
		}

		/// <summary>
		/// Combines the caller-chosen id of Create(entity, id) with the flushing base call.
		/// </summary>
		void IBelriZoModelWriter.CreateAndFlush(Data.ILoggingFilter entity, global::System.Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(Data.ILoggingFilter entity)
		{
			base.UpdateAndFlush(entity);
		}

		/// <summary>
		/// Save sits beside Create and Update as its own base method; which of insert or update it
		/// performs is decided by base.Save.
		/// </summary>
		void IBelriZoModelWriter.Save(Data.ILoggingFilter entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(Data.ILoggingFilter entity)
		{
			base.SaveAndFlush(entity);
		}

		/// <summary>
		/// Returns base.Merge's result rather than the argument. Callers should continue with the
		/// returned instance instead of assuming it is the one they passed.
		/// </summary>
		Data.ILoggingFilter IBelriZoModelWriter.Merge(Data.ILoggingFilter entity)
		{
			return base.Merge(entity);
		}

		/// <summary>
		/// Like Merge, hands back the instance base.MergeAndFlush returns.
		/// </summary>
		Data.ILoggingFilter IBelriZoModelWriter.MergeAndFlush(Data.ILoggingFilter entity)
		{
			return base.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(Data.ILoggingFilter entity)
		{
			base.DeleteAndFlush(entity);
		}

		/// <summary>
		/// The flushing counterpart of DeleteLoggingFilterById. The explicit type argument again
		/// selects the table, since the Guid alone cannot.
		/// </summary>
		void IBelriZoModelWriter.DeleteLoggingFilterByIdAndFlush(global::System.Guid id)
		{
			base.DeleteByIdAndFlush<Data.ILoggingFilter>(id);
		}

		/// <summary>
		/// The parameterless overload fixes the level at TableLockLevel.Read; callers that need
		/// another level use the overload below.
		/// </summary>
		void IBelriZoModelWriter.LockLoggingFilterTable()
		{
			base.Lock<Data.ILoggingFilter>(global::MelveTec.TableLockLevel.Read);
		}

		/// <summary>
		/// Forwards whatever TableLockLevel the caller supplies, with no default or check here.
		/// </summary>
		void IBelriZoModelWriter.LockLoggingFilterTable(global::MelveTec.TableLockLevel lockLevel)
		{
			base.Lock<Data.ILoggingFilter>(lockLevel);
		}

		#endregion

		#region Properties of IBelriZoModelReaderBase

		/// <summary>
		/// Each read of this property calls base.Linq again, so every access yields a fresh
		/// IQueryable. Filters composed on one result do not carry over to the next read.
		/// </summary>
		IQueryable<Data.INotification> IBelriZoModelReaderBase.Notifications
		{
			get
			{
				return base.Linq<Data.INotification>();
			}
		}

		#endregion

		#region Methods of IBelriZoModelReaderBase

		/// <summary>
		/// Returns an NHibernate ICriteria rooted at notifications, for callers that build criteria
		/// queries instead of LINQ.
		/// </summary>
		global::NHibernate.ICriteria IBelriZoModelReaderBase.NotificationCriteriaQuery()
		{
			return base.Criteria<Data.INotification>();
		}

		/// <summary>
		/// The result is typed IReadOnlyList, so callers cannot add or remove notifications through
		/// it.
		/// </summary>
		IReadOnlyList<Data.INotification> IBelriZoModelReaderBase.ListNotifications()
		{
			return base.List<Data.INotification>();
		}

		/// <summary>
		/// Any returns bool from base.Any&lt;T&gt;() and needs no list. Prefer it to
		/// ListNotifications when only existence matters.
		/// </summary>
		bool IBelriZoModelReaderBase.AnyNotifications()
		{
			return base.Any<Data.INotification>();
		}

		/// <summary>
		/// The count is a long, not an int, matching base.Count&lt;T&gt;().
		/// </summary>
		long IBelriZoModelReaderBase.CountNotifications()
		{
			return base.Count<Data.INotification>();
		}

		/// <summary>
		/// This overload passes no key, so which notification comes back, and what happens with
		/// zero or several rows, is decided entirely by base.Single&lt;T&gt;().
		/// </summary>
		Data.INotification IBelriZoModelReaderBase.SingleNotification()
		{
			return base.Single<Data.INotification>();
		}
		
		/// <summary>
		/// Single and SingleOrDefault by id differ only in which base method they call; how each
		/// treats an unknown id is settled in base.
		/// </summary>
		Data.INotification IBelriZoModelReaderBase.SingleNotification(global::System.Guid id)
		{
			return base.Single<Data.INotification>(id);
		}
		
		Data.INotification IBelriZoModelReaderBase.SingleOrDefaultNotification(global::System.Guid id)
		{
			return base.SingleOrDefault<Data.INotification>(id);
		}

		/// <summary>
		/// Callers only ever see Data.INotification; the concrete instance comes from
		/// base.New&lt;T&gt;().
		/// </summary>
		Data.INotification IBelriZoModelReaderBase.NewNotification()
		{
			return base.New<Data.INotification>();
		}

		#endregion

		#region Methods of IBelriZoModelReader

		/// <summary>
		/// Goes through base.GetProxy rather than base.Single, so it is a separate lookup path from
		/// SingleNotification(id).
		/// </summary>
		Data.INotification IBelriZoModelReader.NotificationProxy(global::System.Guid id)
		{
			return base.GetProxy<Data.INotification>(id);
		}

		/// <summary>
		/// Revision numbers come back as long values, the type SingleNotificationAtRevision takes.
		/// For example, if this yields 4 and 9 for an id, passing 9 below asks base for that
		/// notification as of revision 9.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetNotificationRevisions(global::System.Guid id)
		{
			return base.GetRevisions<Data.INotification>(id);
		}

		/// <summary>
		/// Both the id and the revision go to base.SingleAtRevision in that order; a revision
		/// number taken from another entity's history is not rejected here.
		/// </summary>
		Data.INotification IBelriZoModelReader.SingleNotificationAtRevision(global::System.Guid id, long revision)
		{
			return base.SingleAtRevision<Data.INotification>(id, revision);
		}

		/// <summary>
		/// Same flag order as the other QueryRevisionsOf members: entitiesOnly first,
		/// includeDeleted second.
		/// </summary>
		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfNotifications(bool entitiesOnly, bool includeDeleted)
		{
			return base.QueryRevisionsOfType<Data.INotification>(entitiesOnly, includeDeleted);
		}

		/// <summary>
		/// Builds, but does not run, the audit query for all notifications at one revision.
		/// </summary>
		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryNotificationsAtRevision(long revision, bool includeUnchanged)
		{
			return base.QueryTypeAtRevision<Data.INotification>(revision, includeUnchanged);
		}

		#endregion

		#region Methods of IBelriZoModelWriterBase

		/// <summary>
		/// Resolved against the static type Data.INotification, like the other Create overloads.
		/// </summary>
		void IBelriZoModelWriterBase.Create(Data.INotification entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(Data.INotification entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(Data.INotification entity)
		{
			base.Delete(entity);
		}

		/// <summary>
		/// The type argument on DeleteById is what makes this id refer to a notification.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteNotificationById(global::System.Guid id)
		{
			base.DeleteById<Data.INotification>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriter

		/// <summary>
		/// Passes the caller's Guid on with the entity, so the key is chosen by the caller rather
		/// than left to base.Create(entity).
		/// </summary>
		void IBelriZoModelWriter.Create(Data.INotification entity, global::System.Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.INotification entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.INotification entity, global::System.Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(Data.INotification entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(Data.INotification entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(Data.INotification entity)
		{
			base.SaveAndFlush(entity);
		}

		/// <summary>
		/// Keep the returned notification; it is base.Merge's result, not necessarily the argument.
		/// </summary>
		Data.INotification IBelriZoModelWriter.Merge(Data.INotification entity)
		{
			return base.Merge(entity);
		}

		Data.INotification IBelriZoModelWriter.MergeAndFlush(Data.INotification entity)
		{
			return base.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(Data.INotification entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteNotificationByIdAndFlush(global::System.Guid id)
		{
			base.DeleteByIdAndFlush<Data.INotification>(id);
		}

		/// <summary>
		/// Locks at TableLockLevel.Read; use the overload with a lockLevel parameter for anything
		/// else.
		/// </summary>
		void IBelriZoModelWriter.LockNotificationTable()
		{
			base.Lock<Data.INotification>(global::MelveTec.TableLockLevel.Read);
		}

		void IBelriZoModelWriter.LockNotificationTable(global::MelveTec.TableLockLevel lockLevel)
		{
			base.Lock<Data.INotification>(lockLevel);
		}

		#endregion

		#region Properties of IBelriZoModelReaderBase

		/// <summary>
		/// Like the other collection properties, this builds a new IQueryable through base.Linq on
		/// every access.
		/// </summary>
		IQueryable<Data.INotificationTrigger> IBelriZoModelReaderBase.NotificationTriggers
		{
			get
			{
				return base.Linq<Data.INotificationTrigger>();
			}
		}

		#endregion

		#region Methods of IBelriZoModelReaderBase

		/// <summary>
		/// NHibernate criteria entry point for notification triggers.
		/// </summary>
		global::NHibernate.ICriteria IBelriZoModelReaderBase.NotificationTriggerCriteriaQuery()
		{
			return base.Criteria<Data.INotificationTrigger>();
		}

		IReadOnlyList<Data.INotificationTrigger> IBelriZoModelReaderBase.ListNotificationTriggers()
		{
			return base.List<Data.INotificationTrigger>();
		}

		bool IBelriZoModelReaderBase.AnyNotificationTriggers()
		{
			return base.Any<Data.INotificationTrigger>();
		}

		long IBelriZoModelReaderBase.CountNotificationTriggers()
		{
			return base.Count<Data.INotificationTrigger>();
		}

		/// <summary>
		/// With no id given, the choice of row and the handling of zero or several rows rest with
		/// base.Single&lt;T&gt;().
		/// </summary>
		Data.INotificationTrigger IBelriZoModelReaderBase.SingleNotificationTrigger()
		{
			return base.Single<Data.INotificationTrigger>();
		}
		
		Data.INotificationTrigger IBelriZoModelReaderBase.SingleNotificationTrigger(global::System.Guid id)
		{
			return base.Single<Data.INotificationTrigger>(id);
		}
		
		Data.INotificationTrigger IBelriZoModelReaderBase.SingleOrDefaultNotificationTrigger(global::System.Guid id)
		{
			return base.SingleOrDefault<Data.INotificationTrigger>(id);
		}

		/// <summary>
		/// Hands out a new trigger instance from base.New&lt;T&gt;(); nothing here decides when it
		/// is saved.
		/// </summary>
		Data.INotificationTrigger IBelriZoModelReaderBase.NewNotificationTrigger()
		{
			return base.New<Data.INotificationTrigger>();
		}

		#endregion

		#region Methods of IBelriZoModelReader

		/// <summary>
		/// The proxy is obtained by id through base.GetProxy; what is loaded, and when, is up to
		/// base.
		/// </summary>
		Data.INotificationTrigger IBelriZoModelReader.NotificationTriggerProxy(global::System.Guid id)
		{
			return base.GetProxy<Data.INotificationTrigger>(id);
		}

		/// <summary>
		/// Feeds SingleNotificationTriggerAtRevision: each long yielded here is a revision that can
		/// be passed there with the same id.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetNotificationTriggerRevisions(global::System.Guid id)
		{
			return base.GetRevisions<Data.INotificationTrigger>(id);
		}

		Data.INotificationTrigger IBelriZoModelReader.SingleNotificationTriggerAtRevision(global::System.Guid id, long revision)
		{
			return base.SingleAtRevision<Data.INotificationTrigger>(id, revision);
		}

		/// <summary>
		/// Both flags pass straight through; a call with (true, false) reaches base as entitiesOnly
		/// true and includeDeleted false.
		/// </summary>
		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfNotificationTriggers(bool entitiesOnly, bool includeDeleted)
		{
			return base.QueryRevisionsOfType<Data.INotificationTrigger>(entitiesOnly, includeDeleted);
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryNotificationTriggersAtRevision(long revision, bool includeUnchanged)
		{
			return base.QueryTypeAtRevision<Data.INotificationTrigger>(revision, includeUnchanged);
		}

		#endregion

		#region Methods of IBelriZoModelWriterBase

		void IBelriZoModelWriterBase.Create(Data.INotificationTrigger entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(Data.INotificationTrigger entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(Data.INotificationTrigger entity)
		{
			base.Delete(entity);
		}

		/// <summary>
		/// Deletes by key alone; the explicit type argument ties the Guid to the trigger table.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteNotificationTriggerById(global::System.Guid id)
		{
			base.DeleteById<Data.INotificationTrigger>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriter

		void IBelriZoModelWriter.Create(Data.INotificationTrigger entity, global::System.Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.INotificationTrigger entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.INotificationTrigger entity, global::System.Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(Data.INotificationTrigger entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(Data.INotificationTrigger entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(Data.INotificationTrigger entity)
		{
			base.SaveAndFlush(entity);
		}

		/// <summary>
		/// Returns base.Merge's instance, which callers should use from then on.
		/// </summary>
		Data.INotificationTrigger IBelriZoModelWriter.Merge(Data.INotificationTrigger entity)
		{
			return base.Merge(entity);
		}

		Data.INotificationTrigger IBelriZoModelWriter.MergeAndFlush(Data.INotificationTrigger entity)
		{
			return base.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(Data.INotificationTrigger entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteNotificationTriggerByIdAndFlush(global::System.Guid id)
		{
			base.DeleteByIdAndFlush<Data.INotificationTrigger>(id);
		}

		/// <summary>
		/// Default lock level is TableLockLevel.Read.
		/// </summary>
		void IBelriZoModelWriter.LockNotificationTriggerTable()
		{
			base.Lock<Data.INotificationTrigger>(global::MelveTec.TableLockLevel.Read);
		}

		void IBelriZoModelWriter.LockNotificationTriggerTable(global::MelveTec.TableLockLevel lockLevel)
		{
			base.Lock<Data.INotificationTrigger>(lockLevel);
		}

		#endregion

		#region Properties of IBelriZoModelReaderBase

		/// <summary>
		/// Each read returns a fresh IQueryable over notify actions from base.Linq.
		/// </summary>
		IQueryable<Data.INotifyAction> IBelriZoModelReaderBase.NotifyActions
		{
			get
			{
				return base.Linq<Data.INotifyAction>();
			}
		}

		#endregion

		#region Methods of IBelriZoModelReaderBase

		global::NHibernate.ICriteria IBelriZoModelReaderBase.NotifyActionCriteriaQuery()
		{
			return base.Criteria<Data.INotifyAction>();
		}

		IReadOnlyList<Data.INotifyAction> IBelriZoModelReaderBase.ListNotifyActions()
		{
			return base.List<Data.INotifyAction>();
		}

		bool IBelriZoModelReaderBase.AnyNotifyActions()
		{
			return base.Any<Data.INotifyAction>();
		}

		long IBelriZoModelReaderBase.CountNotifyActions()
		{
			return base.Count<Data.INotifyAction>();
		}

		/// <summary>
		/// Row selection without an id is left wholly to base.Single&lt;T&gt;().
		/// </summary>
		Data.INotifyAction IBelriZoModelReaderBase.SingleNotifyAction()
		{
			return base.Single<Data.INotifyAction>();
		}
		
		Data.INotifyAction IBelriZoModelReaderBase.SingleNotifyAction(global::System.Guid id)
		{
			return base.Single<Data.INotifyAction>(id);
		}
		
		Data.INotifyAction IBelriZoModelReaderBase.SingleOrDefaultNotifyAction(global::System.Guid id)
		{
			return base.SingleOrDefault<Data.INotifyAction>(id);
		}

		Data.INotifyAction IBelriZoModelReaderBase.NewNotifyAction()
		{
			return base.New<Data.INotifyAction>();
		}

		#endregion

		#region Methods of IBelriZoModelReader

		/// <summary>
		/// The IBelriZoModelReader block for notify actions holds only this proxy lookup, with no
		/// revision or audit query members as the other types have. Code that needs the history of
		/// a notify action has no typed entry point in this class.
		/// </summary>
		Data.INotifyAction IBelriZoModelReader.NotifyActionProxy(global::System.Guid id)
		{
			return base.GetProxy<Data.INotifyAction>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriterBase

		void IBelriZoModelWriterBase.Create(Data.INotifyAction entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(Data.INotifyAction entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(Data.INotifyAction entity)
		{
			base.Delete(entity);
		}

		/// <summary>
		/// The type argument selects notify actions for the Guid.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteNotifyActionById(global::System.Guid id)
		{
			base.DeleteById<Data.INotifyAction>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriter

		void IBelriZoModelWriter.Create(Data.INotifyAction entity, global::System.Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.INotifyAction entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.INotifyAction entity, global::System.Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(Data.INotifyAction entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(Data.INotifyAction entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(Data.INotifyAction entity)
		{
			base.SaveAndFlush(entity);
		}

		/// <summary>
		/// Callers should continue with the returned notify action, since it comes from base.Merge
		/// rather than echoing the argument.
		/// </summary>
		Data.INotifyAction IBelriZoModelWriter.Merge(Data.INotifyAction entity)
		{
			return base.Merge(entity);
		}

		Data.INotifyAction IBelriZoModelWriter.MergeAndFlush(Data.INotifyAction entity)
		{
			return base.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(Data.INotifyAction entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteNotifyActionByIdAndFlush(global::System.Guid id)
		{
			base.DeleteByIdAndFlush<Data.INotifyAction>(id);
		}

		/// <summary>
		/// Locks the notify action table at TableLockLevel.Read.
		/// </summary>
		void IBelriZoModelWriter.LockNotifyActionTable()
		{
			base.Lock<Data.INotifyAction>(global::MelveTec.TableLockLevel.Read);
		}

		void IBelriZoModelWriter.LockNotifyActionTable(global::MelveTec.TableLockLevel lockLevel)
		{
			base.Lock<Data.INotifyAction>(lockLevel);
		}

		#endregion

		#region Properties of IBelriZoModelReaderBase

		/// <summary>
		/// Password profiles are queried through a new IQueryable from base.Linq on every property
		/// read.
		/// </summary>
		IQueryable<Data.IPasswordProfile> IBelriZoModelReaderBase.PasswordProfiles
		{
			get
			{
				return base.Linq<Data.IPasswordProfile>();
			}
		}

		#endregion

		#region Methods of IBelriZoModelReaderBase

		/// <summary>
		/// Criteria query entry point for password profiles.
		/// </summary>
		global::NHibernate.ICriteria IBelriZoModelReaderBase.PasswordProfileCriteriaQuery()
		{
			return base.Criteria<Data.IPasswordProfile>();
		}

		IReadOnlyList<Data.IPasswordProfile> IBelriZoModelReaderBase.ListPasswordProfiles()
		{
			return base.List<Data.IPasswordProfile>();
		}

		bool IBelriZoModelReaderBase.AnyPasswordProfiles()
		{
			return base.Any<Data.IPasswordProfile>();
		}

		long IBelriZoModelReaderBase.CountPasswordProfiles()
		{
			return base.Count<Data.IPasswordProfile>();
		}

		/// <summary>
		/// Without an id, which profile is returned, and what happens with none or several, depends
		/// on base.Single&lt;T&gt;().
		/// </summary>
		Data.IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile()
		{
			return base.Single<Data.IPasswordProfile>();
		}
		
		Data.IPasswordProfile IBelriZoModelReaderBase.SinglePasswordProfile(global::System.Guid id)
		{
			return base.Single<Data.IPasswordProfile>(id);
		}
		
		/// <summary>
		/// Same id lookup as SinglePasswordProfile(id), but through base.SingleOrDefault.
		/// </summary>
		Data.IPasswordProfile IBelriZoModelReaderBase.SingleOrDefaultPasswordProfile(global::System.Guid id)
		{
			return base.SingleOrDefault<Data.IPasswordProfile>(id);
		}

		Data.IPasswordProfile IBelriZoModelReaderBase.NewPasswordProfile()
		{
			return base.New<Data.IPasswordProfile>();
		}

		#endregion

		#region Methods of IBelriZoModelReader

		Data.IPasswordProfile IBelriZoModelReader.PasswordProfileProxy(global::System.Guid id)
		{
			return base.GetProxy<Data.IPasswordProfile>(id);
		}

		/// <summary>
		/// Yields revision numbers as long values for use with SinglePasswordProfileAtRevision and
		/// the same id.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetPasswordProfileRevisions(global::System.Guid id)
		{
			return base.GetRevisions<Data.IPasswordProfile>(id);
		}

		Data.IPasswordProfile IBelriZoModelReader.SinglePasswordProfileAtRevision(global::System.Guid id, long revision)
		{
			return base.SingleAtRevision<Data.IPasswordProfile>(id, revision);
		}

		/// <summary>
		/// The flag order is entitiesOnly, then includeDeleted; both are bools, so keep the order
		/// when calling.
		/// </summary>
		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfPasswordProfiles(bool entitiesOnly, bool includeDeleted)
		{
			return base.QueryRevisionsOfType<Data.IPasswordProfile>(entitiesOnly, includeDeleted);
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryPasswordProfilesAtRevision(long revision, bool includeUnchanged)
		{
			return base.QueryTypeAtRevision<Data.IPasswordProfile>(revision, includeUnchanged);
		}

		#endregion

		#region Methods of IBelriZoModelWriterBase

		void IBelriZoModelWriterBase.Create(Data.IPasswordProfile entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(Data.IPasswordProfile entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(Data.IPasswordProfile entity)
		{
			base.Delete(entity);
		}

		/// <summary>
		/// The explicit type argument binds the Guid to password profiles.
		/// </summary>
		void IBelriZoModelWriterBase.DeletePasswordProfileById(global::System.Guid id)
		{
			base.DeleteById<Data.IPasswordProfile>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriter

		void IBelriZoModelWriter.Create(Data.IPasswordProfile entity, global::System.Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.IPasswordProfile entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.IPasswordProfile entity, global::System.Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(Data.IPasswordProfile entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(Data.IPasswordProfile entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(Data.IPasswordProfile entity)
		{
			base.SaveAndFlush(entity);
		}

		/// <summary>
		/// Keep the returned profile; it is what base.Merge gave back.
		/// </summary>
		Data.IPasswordProfile IBelriZoModelWriter.Merge(Data.IPasswordProfile entity)
		{
			return base.Merge(entity);
		}

		Data.IPasswordProfile IBelriZoModelWriter.MergeAndFlush(Data.IPasswordProfile entity)
		{
			return base.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(Data.IPasswordProfile entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeletePasswordProfileByIdAndFlush(global::System.Guid id)
		{
			base.DeleteByIdAndFlush<Data.IPasswordProfile>(id);
		}

		/// <summary>
		/// No level given, so TableLockLevel.Read is used.
		/// </summary>
		void IBelriZoModelWriter.LockPasswordProfileTable()
		{
			base.Lock<Data.IPasswordProfile>(global::MelveTec.TableLockLevel.Read);
		}

		void IBelriZoModelWriter.LockPasswordProfileTable(global::MelveTec.TableLockLevel lockLevel)
		{
			base.Lock<Data.IPasswordProfile>(lockLevel);
		}

		#endregion

		#region Properties of IBelriZoModelReaderBase

		/// <summary>
		/// A fresh IQueryable over permission sets is built on every read through base.Linq.
		/// </summary>
		IQueryable<Data.IPermissionSet> IBelriZoModelReaderBase.PermissionSets
		{
			get
			{
				return base.Linq<Data.IPermissionSet>();
			}
		}

		#endregion

		#region Methods of IBelriZoModelReaderBase

		global::NHibernate.ICriteria IBelriZoModelReaderBase.PermissionSetCriteriaQuery()
		{
			return base.Criteria<Data.IPermissionSet>();
		}

		IReadOnlyList<Data.IPermissionSet> IBelriZoModelReaderBase.ListPermissionSets()
		{
			return base.List<Data.IPermissionSet>();
		}

		bool IBelriZoModelReaderBase.AnyPermissionSets()
		{
			return base.Any<Data.IPermissionSet>();
		}

		long IBelriZoModelReaderBase.CountPermissionSets()
		{
			return base.Count<Data.IPermissionSet>();
		}

		/// <summary>
		/// The parameterless lookup lets base.Single&lt;T&gt;() choose the row and handle zero or
		/// many rows.
		/// </summary>
		Data.IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet()
		{
			return base.Single<Data.IPermissionSet>();
		}
		
		Data.IPermissionSet IBelriZoModelReaderBase.SinglePermissionSet(global::System.Guid id)
		{
			return base.Single<Data.IPermissionSet>(id);
		}
		
		Data.IPermissionSet IBelriZoModelReaderBase.SingleOrDefaultPermissionSet(global::System.Guid id)
		{
			return base.SingleOrDefault<Data.IPermissionSet>(id);
		}

		Data.IPermissionSet IBelriZoModelReaderBase.NewPermissionSet()
		{
			return base.New<Data.IPermissionSet>();
		}

		#endregion

		#region Methods of IBelriZoModelReader

		Data.IPermissionSet IBelriZoModelReader.PermissionSetProxy(global::System.Guid id)
		{
			return base.GetProxy<Data.IPermissionSet>(id);
		}

		/// <summary>
		/// Each revision number yielded can be paired with the same id in
		/// SinglePermissionSetAtRevision.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetPermissionSetRevisions(global::System.Guid id)
		{
			return base.GetRevisions<Data.IPermissionSet>(id);
		}

		Data.IPermissionSet IBelriZoModelReader.SinglePermissionSetAtRevision(global::System.Guid id, long revision)
		{
			return base.SingleAtRevision<Data.IPermissionSet>(id, revision);
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfPermissionSets(bool entitiesOnly, bool includeDeleted)
		{
			return base.QueryRevisionsOfType<Data.IPermissionSet>(entitiesOnly, includeDeleted);
		}

		/// <summary>
		/// Builds the audit query for all permission sets at one revision; includeUnchanged goes
		/// through as given.
		/// </summary>
		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryPermissionSetsAtRevision(long revision, bool includeUnchanged)
		{
			return base.QueryTypeAtRevision<Data.IPermissionSet>(revision, includeUnchanged);
		}

		#endregion

		#region Methods of IBelriZoModelWriterBase

		void IBelriZoModelWriterBase.Create(Data.IPermissionSet entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(Data.IPermissionSet entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(Data.IPermissionSet entity)
		{
			base.Delete(entity);
		}

		/// <summary>
		/// Deletes the permission set with this Guid; the type argument is what names the table.
		/// </summary>
		void IBelriZoModelWriterBase.DeletePermissionSetById(global::System.Guid id)
		{
			base.DeleteById<Data.IPermissionSet>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriter

		void IBelriZoModelWriter.Create(Data.IPermissionSet entity, global::System.Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.IPermissionSet entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.IPermissionSet entity, global::System.Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(Data.IPermissionSet entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(Data.IPermissionSet entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(Data.IPermissionSet entity)
		{
			base.SaveAndFlush(entity);
		}

		/// <summary>
		/// The merged permission set is base.Merge's return value, not necessarily the argument.
		/// </summary>
		Data.IPermissionSet IBelriZoModelWriter.Merge(Data.IPermissionSet entity)
		{
			return base.Merge(entity);
		}

		Data.IPermissionSet IBelriZoModelWriter.MergeAndFlush(Data.IPermissionSet entity)
		{
			return base.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(Data.IPermissionSet entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeletePermissionSetByIdAndFlush(global::System.Guid id)
		{
			base.DeleteByIdAndFlush<Data.IPermissionSet>(id);
		}

		/// <summary>
		/// The default lock level here is TableLockLevel.Read.
		/// </summary>
		void IBelriZoModelWriter.LockPermissionSetTable()
		{
			base.Lock<Data.IPermissionSet>(global::MelveTec.TableLockLevel.Read);
		}

		void IBelriZoModelWriter.LockPermissionSetTable(global::MelveTec.TableLockLevel lockLevel)
		{
			base.Lock<Data.IPermissionSet>(lockLevel);
		}

		#endregion

		#region Properties of IBelriZoModelReaderBase

		/// <summary>
		/// Proxy data is reached through a new IQueryable from base.Linq on every read.
		/// </summary>
		IQueryable<Data.IProxyData> IBelriZoModelReaderBase.ProxyDatas
		{
			get
			{
				return base.Linq<Data.IProxyData>();
			}
		}

		#endregion

		#region Methods of IBelriZoModelReaderBase

		global::NHibernate.ICriteria IBelriZoModelReaderBase.ProxyDataCriteriaQuery()
		{
			return base.Criteria<Data.IProxyData>();
		}

		IReadOnlyList<Data.IProxyData> IBelriZoModelReaderBase.ListProxyDatas()
		{
			return base.List<Data.IProxyData>();
		}

		bool IBelriZoModelReaderBase.AnyProxyDatas()
		{
			return base.Any<Data.IProxyData>();
		}

		long IBelriZoModelReaderBase.CountProxyDatas()
		{
			return base.Count<Data.IProxyData>();
		}

		/// <summary>
		/// With no key, the choice of row is left to base.Single&lt;T&gt;().
		/// </summary>
		Data.IProxyData IBelriZoModelReaderBase.SingleProxyData()
		{
			return base.Single<Data.IProxyData>();
		}
		
		Data.IProxyData IBelriZoModelReaderBase.SingleProxyData(global::System.Guid id)
		{
			return base.Single<Data.IProxyData>(id);
		}
		
		Data.IProxyData IBelriZoModelReaderBase.SingleOrDefaultProxyData(global::System.Guid id)
		{
			return base.SingleOrDefault<Data.IProxyData>(id);
		}

		Data.IProxyData IBelriZoModelReaderBase.NewProxyData()
		{
			return base.New<Data.IProxyData>();
		}

		#endregion

		#region Methods of IBelriZoModelReader

		Data.IProxyData IBelriZoModelReader.ProxyDataProxy(global::System.Guid id)
		{
			return base.GetProxy<Data.IProxyData>(id);
		}

		/// <summary>
		/// Returns long revision numbers accepted by SingleProxyDataAtRevision for the same id.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetProxyDataRevisions(global::System.Guid id)
		{
			return base.GetRevisions<Data.IProxyData>(id);
		}

		Data.IProxyData IBelriZoModelReader.SingleProxyDataAtRevision(global::System.Guid id, long revision)
		{
			return base.SingleAtRevision<Data.IProxyData>(id, revision);
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfProxyDatas(bool entitiesOnly, bool includeDeleted)
		{
			return base.QueryRevisionsOfType<Data.IProxyData>(entitiesOnly, includeDeleted);
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryProxyDatasAtRevision(long revision, bool includeUnchanged)
		{
			return base.QueryTypeAtRevision<Data.IProxyData>(revision, includeUnchanged);
		}

		#endregion

		#region Methods of IBelriZoModelWriterBase

		void IBelriZoModelWriterBase.Create(Data.IProxyData entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(Data.IProxyData entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(Data.IProxyData entity)
		{
			base.Delete(entity);
		}

		/// <summary>
		/// Because the id carries no type, the type argument on DeleteById selects proxy data.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteProxyDataById(global::System.Guid id)
		{
			base.DeleteById<Data.IProxyData>(id);
		}

		#endregion

		#region Methods of IBelriZoModelWriter

		void IBelriZoModelWriter.Create(Data.IProxyData entity, global::System.Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.IProxyData entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(Data.IProxyData entity, global::System.Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(Data.IProxyData entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(Data.IProxyData entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(Data.IProxyData entity)
		{
			base.SaveAndFlush(entity);
		}

		/// <summary>
		/// Continue with the returned proxy data; it is base.Merge's result.
		/// </summary>
		Data.IProxyData IBelriZoModelWriter.Merge(Data.IProxyData entity)
		{
			return base.Merge(entity);
		}

		Data.IProxyData IBelriZoModelWriter.MergeAndFlush(Data.IProxyData entity)
		{
			return base.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(Data.IProxyData entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteProxyDataByIdAndFlush(global::System.Guid id)
		{
			base.DeleteByIdAndFlush<Data.IProxyData>(id);
		}

		/// <summary>
		/// Proxy data is locked at TableLockLevel.Read unless the overload below is used.
		/// </summary>
		void IBelriZoModelWriter.LockProxyDataTable()
		{
			base.Lock<Data.IProxyData>(global::MelveTec.TableLockLevel.Read);
		}

		void IBelriZoModelWriter.LockProxyDataTable(global::MelveTec.TableLockLevel lockLevel)
		{
			base.Lock<Data.IProxyData>(lockLevel);
		}

		#endregion

		#region Properties of IBelriZoModelReaderBase

		/// <summary>
		/// For proxy post addresses this part of the class implements only the
		/// IBelriZoModelReaderBase members.
		/// </summary>
		IQueryable<Data.IProxyPostUrl> IBelriZoModelReaderBase.ProxyPostUrls
		{
			// Each get builds a new IQueryable over proxy post addresses through base.Linq.
			get
			{
				return base.Linq<Data.IProxyPostUrl>();
			}
		}

		#endregion

		#region Methods of IBelriZoModelReaderBase

		/// <summary>
		/// Criteria query entry point for proxy post addresses.
		/// </summary>
		global::NHibernate.ICriteria IBelriZoModelReaderBase.ProxyPostUrlCriteriaQuery()
		{
			return base.Criteria<Data.IProxyPostUrl>();
		}

		IReadOnlyList<Data.IProxyPostUrl> IBelriZoModelReaderBase.ListProxyPostUrls()
		{
			return base.List<Data.IProxyPostUrl>();
		}

		bool IBelriZoModelReaderBase.AnyProxyPostUrls()
		{
			return base.Any<Data.IProxyPostUrl>();
		}

		long IBelriZoModelReaderBase.CountProxyPostUrls()
		{
			return base.Count<Data.IProxyPostUrl>();
		}

		/// <summary>
		/// Which post address comes back without an id, and how none or several are handled, rests
		/// with base.Single&lt;T&gt;().
		/// </summary>
		Data.IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl()
		{
			return base.Single<Data.IProxyPostUrl>();
		}
		
		Data.IProxyPostUrl IBelriZoModelReaderBase.SingleProxyPostUrl(global::System.Guid id)
		{
			return base.Single<Data.IProxyPostUrl>(id);
		}
		
		/// <summary>
		/// Forwards to base.SingleOrDefault; it differs from SingleProxyPostUrl(id) only in that
		/// base method.
		/// </summary>
		Data.IProxyPostUrl IBelriZoModelReaderBase.SingleOrDefaultProxyPostUrl(global::System.Guid id)
		{
			return base.SingleOrDefault<Data.IProxyPostUrl>(id);
		}

		Data.IProxyPostUrl IBelriZoModelReaderBase.NewProxyPostUrl()
		{
			// The new instance is created by base.New<T>() and returned only as
			// Data.IProxyPostUrl.
			return base.New<Data.IProxyPostUrl>();
		}

		#endregion
	}
}

#pragma warning restore 1591
