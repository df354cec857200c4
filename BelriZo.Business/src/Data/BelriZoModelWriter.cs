/*
 * Exposes the BelriZoModel entities through typed reader and writer interfaces. It does this by
 * implementing each interface member explicitly and passing it to the matching member of
 * TypedWriter, using the entity interface as the generic type argument. The entity blocks share
 * one layout: a queryable property, then criteria, list, any, count, single and new. After those
 * come a proxy lookup, then create, update, delete, save and merge in plain and flushing forms,
 * then table locks. The AccessRow and ArchiveSettings blocks also add revision readers. None of
 * these members keeps data of its own, so entity writes, Flush and Commit all act on whatever
 * session and transaction state TypedWriter holds for this one object.
 */
#pragma warning disable 162, 108, 168, 162
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using MelveTec.Typed;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Envers.Query;
using System.Data;
using MelveTec;
using Pleasant.Licensing;
using BeltaTor.Localization;

using BeltaTor.Model;

using BelriZo.Licensing;


namespace BelriZo.Business.Data
{
	/// <summary>
	/// Writer for the BelriZoModel database structure.
	/// </summary>
	internal sealed partial class BelriZoModelWriter : TypedWriter, IBelriZoModelWriter
	{
		/// <summary>
		/// Hands the context to TypedWriter and sets up nothing else. Every member below depends on
		/// the state the base class builds from that context.
		/// </summary>
		public BelriZoModelWriter(TypedWriterContext context) :
			base(context)
		{
		}

		/// <summary>
		/// The reader interfaces are implemented explicitly and only forward to TypedWriter.
		/// Callers therefore reach these members only through IReaderBase, IWriter,
		/// IBelriZoModelReader or IBelriZoModelWriter, never through the class type.
		/// </summary>
		IDictionary<object, object> IReaderBase.Cache
		{
			get
			{
				// Keys and values are typed as object, so callers must cast what they read back
				// out of this dictionary.
				return base.Cache;
			}
		}

		/// <summary>
		/// The result is nullable, and no default level is put in its place here. A caller reading
		/// it must handle a result that has no value.
		/// </summary>
		IsolationLevel? IReaderBase.TransactionIsolationLevel
		{
			get
			{
				return base.TransactionIsolationLevel;
			}
		}

		/// <summary>
		/// This form passes neither a mode nor parameters. HQL that needs bound values goes through
		/// one of the two overloads below instead.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery)
		{
			return base.HqlQuery(hqlQuery);
		}

		/// <summary>
		/// Positional values go in the params object array and reach TypedWriter in the order
		/// written. For example, HqlQuery(q, mode, a, b) passes an array of two elements, a first
		/// and b second.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters)
		{
			return base.HqlQuery(hqlQuery, mode, parameters);
		}

		/// <summary>
		/// This is the named counterpart of the positional overload. Each QueryParam is passed
		/// through in the order given, and the mode has the same role as before.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters)
		{
			return base.HqlQuery(hqlQuery, mode, namedParameters);
		}

		/// <summary>
		/// Commit is declared on IWriterBase, while Flush and FlushAndCommit are declared on
		/// IWriter. A reference typed only as IWriterBase can therefore commit but cannot flush.
		/// </summary>
		void IWriterBase.Commit()
		{
			base.Commit();
		}

		int IWriter.HqlDelete(string hqlQuery)
		{
			// HqlDelete sits on IWriter rather than IReaderBase, so a reader-typed reference
			// cannot reach it. The int from TypedWriter is returned unchanged.
			return base.HqlDelete(hqlQuery);
		}

		void IWriter.Flush()
		{
			base.Flush();
		}

		void IWriter.FlushAndCommit()
		{
			base.FlushAndCommit();
		}

		/// <summary>
		/// Takes a revision number of the kind GetAccessRowRevisions returns and gives back its
		/// date as a DateTimeOffset, which carries the offset along with the time.
		/// </summary>
		DateTimeOffset IBelriZoModelReader.GetRevisionDate(long revisionNumber)
		{
			return base.GetRevisionDate(revisionNumber);
		}

		/// <summary>
		/// The type argument fixes the revision entity to IRevisionHistory, so callers receive that
		/// interface without casting.
		/// </summary>
		IRevisionHistory IBelriZoModelReader.GetRevisionEntity(long revisionNumber)
		{
			return base.GetRevisionEntity<IRevisionHistory>(revisionNumber);
		}

		/// <summary>
		/// This is the batch form of GetRevisionEntity. The result is keyed by revision number
		/// rather than returned as a list, so callers match entries to the numbers they asked for
		/// by key, not by position.
		/// </summary>
		IDictionary<long, IRevisionHistory> IBelriZoModelReader.GetRevisionEntities(IEnumerable<long> revisionNumbers)
		{
			return base.GetRevisionEntities<IRevisionHistory>(revisionNumbers);
		}

		/// <summary>
		/// The AccessRow block starts here. Later blocks list their members in the same order.
		/// Those for AnswerMedia, AssignedAuditEventType, AuditEvent, AuditSession and Challenge
		/// leave out the four revision members that this block places between the proxy and Create.
		/// </summary>
		IQueryable<IAccessRow> IBelriZoModelReaderBase.AccessRows
		{
			get
			{
				// The result is typed as IQueryable, so callers can add further LINQ operators
				// such as Where or OrderBy to it before reading it.
				return base.Linq<IAccessRow>();
			}
		}

		/// <summary>
		/// Returns an NHibernate ICriteria for IAccessRow. This suits queries built from
		/// NHibernate.Criterion restrictions rather than LINQ expressions.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.AccessRowCriteriaQuery()
		{
			return base.Criteria<IAccessRow>();
		}

		/// <summary>
		/// The read-only list type means callers cannot add or remove items through the returned
		/// reference.
		/// </summary>
		IReadOnlyList<IAccessRow> IBelriZoModelReaderBase.ListAccessRows()
		{
			return base.List<IAccessRow>();
		}

		bool IBelriZoModelReaderBase.AnyAccessRows()
		{
			return base.Any<IAccessRow>();
		}

		/// <summary>
		/// The count is a long, so the method can report totals above int.MaxValue without
		/// overflow.
		/// </summary>
		long IBelriZoModelReaderBase.CountAccessRows()
		{
			return base.Count<IAccessRow>();
		}

		IAccessRow IBelriZoModelReaderBase.SingleAccessRow()
		{
			// No id or filter is passed here. Which row comes back, and what happens when the
			// table holds none or several, is decided entirely by TypedWriter.Single.
			return base.Single<IAccessRow>();
		}

		IAccessRow IBelriZoModelReaderBase.SingleAccessRow(Guid id)
		{
			return base.Single<IAccessRow>(id);
		}

		/// <summary>
		/// This lookup differs from SingleAccessRow(Guid) above only in which TypedWriter method
		/// handles the id.
		/// </summary>
		IAccessRow IBelriZoModelReaderBase.SingleOrDefaultAccessRow(Guid id)
		{
			return base.SingleOrDefault<IAccessRow>(id);
		}

		IAccessRow IBelriZoModelReaderBase.NewAccessRow()
		{
			// Instances come from TypedWriter because the model appears here only as interfaces.
			// No concrete entity class is named anywhere in this class.
			return base.New<IAccessRow>();
		}

		IAccessRow IBelriZoModelReader.AccessRowProxy(Guid id)
		{
			// The proxy lookup belongs to IBelriZoModelReader rather than IBelriZoModelReaderBase.
			// A reference typed as the base reader interface cannot call it.
			return base.GetProxy<IAccessRow>(id);
		}

		IEnumerable<long> IBelriZoModelReader.GetAccessRowRevisions(Guid id)
		{
			// Returns revision numbers as long values, the same type that GetRevisionDate,
			// GetRevisionEntity and SingleAccessRowAtRevision accept.
			return base.GetRevisions<IAccessRow>(id);
		}

		IAccessRow IBelriZoModelReader.SingleAccessRowAtRevision(Guid id, long revision)
		{
			// Pairs an id with one revision number. For example, the id used in
			// GetAccessRowRevisions(id), together with one of the numbers that call returns, asks
			// TypedWriter for that row at that revision.
			return base.SingleAtRevision<IAccessRow>(id, revision);
		}

		IAuditQuery IBelriZoModelReader.QueryRevisionsOfAccessRows(bool entitiesOnly, bool includeDeleted)
		{
			// Both flags go to TypedWriter unchanged and in the same order. Swapping the two bool
			// arguments at a call site therefore swaps their meaning, and the compiler will not
			// flag it.
			return base.QueryRevisionsOfType<IAccessRow>(entitiesOnly, includeDeleted);
		}

		IAuditQuery IBelriZoModelReader.QueryAccessRowsAtRevision(long revision, bool includeUnchanged)
		{
			// The revision number and the includeUnchanged flag pass straight through. The
			// IAuditQuery that comes back can be refined further before it is run.
			return base.QueryTypeAtRevision<IAccessRow>(revision, includeUnchanged);
		}

		void IBelriZoModelWriterBase.Create(IAccessRow entity)
		{
			// Create, Update, Delete and DeleteAccessRowById are declared on
			// IBelriZoModelWriterBase. The id-taking Create, the flushing forms, Save, Merge and
			// the locks are declared on IBelriZoModelWriter. A reference typed as the base writer
			// interface sees only the first four.
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(IAccessRow entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(IAccessRow entity)
		{
			base.Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteAccessRowById(Guid id)
		{
			base.DeleteById<IAccessRow>(id);
		}

		void IBelriZoModelWriter.Create(IAccessRow entity, Guid id)
		{
			// Here the caller supplies the Guid, whereas the one-argument Create leaves the choice
			// of id to TypedWriter.
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAccessRow entity)
		{
			// Each AndFlush member calls one TypedWriter method rather than calling Create and
			// then Flush itself. Any ordering between the write and the flush is therefore set in
			// the base class, not here.
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAccessRow entity, Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IAccessRow entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(IAccessRow entity)
		{
			// Save is a separate TypedWriter call from both Create and Update. Which of those two
			// it acts like for a given entity is not decided in this class.
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IAccessRow entity)
		{
			// The type argument is written out here, but inference from the static type of entity
			// would also give IAccessRow, so both spellings bind to the same generic method.
			base.SaveAndFlush<IAccessRow>(entity);
		}

		IAccessRow IBelriZoModelWriter.Merge(IAccessRow entity)
		{
			// Returns the IAccessRow that TypedWriter.Merge gives back. Nothing here copies that
			// result into the argument, so callers should keep working with the returned
			// reference.
			return base.Merge<IAccessRow>(entity);
		}

		IAccessRow IBelriZoModelWriter.MergeAndFlush(IAccessRow entity)
		{
			return base.MergeAndFlush<IAccessRow>(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(IAccessRow entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAccessRowByIdAndFlush(Guid id)
		{
			// Deletes by id and flushes in one base call, matching DeleteAccessRowById except for
			// the flush.
			base.DeleteByIdAndFlush<IAccessRow>(id);
		}

		void IBelriZoModelWriter.LockAccessRowTable()
		{
			// The parameterless lock always asks for TableLockLevel.Write. LockAccessRowTable() is
			// therefore the same as calling LockAccessRowTable(TableLockLevel.Write).
			base.Lock<IAccessRow>(TableLockLevel.Write);
		}

		void IBelriZoModelWriter.LockAccessRowTable(TableLockLevel lockLevel)
		{
			// Any TableLockLevel value the caller passes reaches TypedWriter.Lock unchanged, with
			// no check made here.
			base.Lock<IAccessRow>(lockLevel);
		}

		/// <summary>
		/// The plural is formed by adding s to the entity name, which gives AnswerMedias,
		/// ListAnswerMedias and CountAnswerMedias.
		/// </summary>
		IQueryable<IAnswerMedia> IBelriZoModelReaderBase.AnswerMedias
		{
			get
			{
				return base.Linq<IAnswerMedia>();
			}
		}

		ICriteria IBelriZoModelReaderBase.AnswerMediaCriteriaQuery()
		{
			return base.Criteria<IAnswerMedia>();
		}

		IReadOnlyList<IAnswerMedia> IBelriZoModelReaderBase.ListAnswerMedias()
		{
			return base.List<IAnswerMedia>();
		}

		bool IBelriZoModelReaderBase.AnyAnswerMedias()
		{
			return base.Any<IAnswerMedia>();
		}

		long IBelriZoModelReaderBase.CountAnswerMedias()
		{
			return base.Count<IAnswerMedia>();
		}

		IAnswerMedia IBelriZoModelReaderBase.SingleAnswerMedia()
		{
			return base.Single<IAnswerMedia>();
		}

		IAnswerMedia IBelriZoModelReaderBase.SingleAnswerMedia(Guid id)
		{
			return base.Single<IAnswerMedia>(id);
		}

		IAnswerMedia IBelriZoModelReaderBase.SingleOrDefaultAnswerMedia(Guid id)
		{
			return base.SingleOrDefault<IAnswerMedia>(id);
		}

		IAnswerMedia IBelriZoModelReaderBase.NewAnswerMedia()
		{
			return base.New<IAnswerMedia>();
		}

		/// <summary>
		/// Create follows the proxy lookup directly here. In the AccessRow block, four revision
		/// members sit between the two.
		/// </summary>
		IAnswerMedia IBelriZoModelReader.AnswerMediaProxy(Guid id)
		{
			return base.GetProxy<IAnswerMedia>(id);
		}

		void IBelriZoModelWriterBase.Create(IAnswerMedia entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(IAnswerMedia entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(IAnswerMedia entity)
		{
			base.Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteAnswerMediaById(Guid id)
		{
			base.DeleteById<IAnswerMedia>(id);
		}

		void IBelriZoModelWriter.Create(IAnswerMedia entity, Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAnswerMedia entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAnswerMedia entity, Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IAnswerMedia entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(IAnswerMedia entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IAnswerMedia entity)
		{
			// As in the AccessRow block, the type argument is spelled out, while UpdateAndFlush
			// above relies on inference. Both resolve to the same entity interface.
			base.SaveAndFlush<IAnswerMedia>(entity);
		}

		IAnswerMedia IBelriZoModelWriter.Merge(IAnswerMedia entity)
		{
			return base.Merge<IAnswerMedia>(entity);
		}

		IAnswerMedia IBelriZoModelWriter.MergeAndFlush(IAnswerMedia entity)
		{
			return base.MergeAndFlush<IAnswerMedia>(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(IAnswerMedia entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAnswerMediaByIdAndFlush(Guid id)
		{
			base.DeleteByIdAndFlush<IAnswerMedia>(id);
		}

		void IBelriZoModelWriter.LockAnswerMediaTable()
		{
			// The default level here is Write, as it is for every parameterless table lock in this
			// class.
			base.Lock<IAnswerMedia>(TableLockLevel.Write);
		}

		void IBelriZoModelWriter.LockAnswerMediaTable(TableLockLevel lockLevel)
		{
			base.Lock<IAnswerMedia>(lockLevel);
		}

		/// <summary>
		/// The singular and plural share the name ArchiveSettings. This property,
		/// ListArchiveSettings and SingleArchiveSettings therefore differ only by prefix, and only
		/// the return type shows a collection from a single item.
		/// </summary>
		IQueryable<IArchiveSettings> IBelriZoModelReaderBase.ArchiveSettings
		{
			get
			{
				return base.Linq<IArchiveSettings>();
			}
		}

		ICriteria IBelriZoModelReaderBase.ArchiveSettingsCriteriaQuery()
		{
			return base.Criteria<IArchiveSettings>();
		}

		IReadOnlyList<IArchiveSettings> IBelriZoModelReaderBase.ListArchiveSettings()
		{
			return base.List<IArchiveSettings>();
		}

		bool IBelriZoModelReaderBase.AnyArchiveSettings()
		{
			return base.Any<IArchiveSettings>();
		}

		long IBelriZoModelReaderBase.CountArchiveSettings()
		{
			return base.Count<IArchiveSettings>();
		}

		IArchiveSettings IBelriZoModelReaderBase.SingleArchiveSettings()
		{
			return base.Single<IArchiveSettings>();
		}

		IArchiveSettings IBelriZoModelReaderBase.SingleArchiveSettings(Guid id)
		{
			return base.Single<IArchiveSettings>(id);
		}

		IArchiveSettings IBelriZoModelReaderBase.SingleOrDefaultArchiveSettings(Guid id)
		{
			return base.SingleOrDefault<IArchiveSettings>(id);
		}

		IArchiveSettings IBelriZoModelReaderBase.NewArchiveSettings()
		{
			return base.New<IArchiveSettings>();
		}

		IArchiveSettings IBelriZoModelReader.ArchiveSettingsProxy(Guid id)
		{
			return base.GetProxy<IArchiveSettings>(id);
		}

		/// <summary>
		/// Like AccessRow, this type implements the four revision members. Its rows can be listed
		/// by revision and read as they were at a past revision number.
		/// </summary>
		IEnumerable<long> IBelriZoModelReader.GetArchiveSettingsRevisions(Guid id)
		{
			return base.GetRevisions<IArchiveSettings>(id);
		}

		IArchiveSettings IBelriZoModelReader.SingleArchiveSettingsAtRevision(Guid id, long revision)
		{
			return base.SingleAtRevision<IArchiveSettings>(id, revision);
		}

		IAuditQuery IBelriZoModelReader.QueryRevisionsOfArchiveSettings(bool entitiesOnly, bool includeDeleted)
		{
			return base.QueryRevisionsOfType<IArchiveSettings>(entitiesOnly, includeDeleted);
		}

		IAuditQuery IBelriZoModelReader.QueryArchiveSettingsAtRevision(long revision, bool includeUnchanged)
		{
			// The same includeUnchanged flag as in QueryAccessRowsAtRevision passes through
			// unchanged for ArchiveSettings.
			return base.QueryTypeAtRevision<IArchiveSettings>(revision, includeUnchanged);
		}

		void IBelriZoModelWriterBase.Create(IArchiveSettings entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(IArchiveSettings entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(IArchiveSettings entity)
		{
			base.Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteArchiveSettingsById(Guid id)
		{
			base.DeleteById<IArchiveSettings>(id);
		}

		void IBelriZoModelWriter.Create(IArchiveSettings entity, Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(IArchiveSettings entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IArchiveSettings entity, Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IArchiveSettings entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(IArchiveSettings entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IArchiveSettings entity)
		{
			base.SaveAndFlush<IArchiveSettings>(entity);
		}

		IArchiveSettings IBelriZoModelWriter.Merge(IArchiveSettings entity)
		{
			return base.Merge<IArchiveSettings>(entity);
		}

		IArchiveSettings IBelriZoModelWriter.MergeAndFlush(IArchiveSettings entity)
		{
			return base.MergeAndFlush<IArchiveSettings>(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(IArchiveSettings entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteArchiveSettingsByIdAndFlush(Guid id)
		{
			base.DeleteByIdAndFlush<IArchiveSettings>(id);
		}

		void IBelriZoModelWriter.LockArchiveSettingsTable()
		{
			// Write is used when no level is given, matching the other parameterless locks.
			base.Lock<IArchiveSettings>(TableLockLevel.Write);
		}

		void IBelriZoModelWriter.LockArchiveSettingsTable(TableLockLevel lockLevel)
		{
			base.Lock<IArchiveSettings>(lockLevel);
		}

		/// <summary>
		/// This block follows the same order as AnswerMedia, with no revision members. Its plural
		/// adds s to AssignedAuditEventType.
		/// </summary>
		IQueryable<IAssignedAuditEventType> IBelriZoModelReaderBase.AssignedAuditEventTypes
		{
			get
			{
				return base.Linq<IAssignedAuditEventType>();
			}
		}

		ICriteria IBelriZoModelReaderBase.AssignedAuditEventTypeCriteriaQuery()
		{
			return base.Criteria<IAssignedAuditEventType>();
		}

		IReadOnlyList<IAssignedAuditEventType> IBelriZoModelReaderBase.ListAssignedAuditEventTypes()
		{
			return base.List<IAssignedAuditEventType>();
		}

		bool IBelriZoModelReaderBase.AnyAssignedAuditEventTypes()
		{
			return base.Any<IAssignedAuditEventType>();
		}

		long IBelriZoModelReaderBase.CountAssignedAuditEventTypes()
		{
			return base.Count<IAssignedAuditEventType>();
		}

		IAssignedAuditEventType IBelriZoModelReaderBase.SingleAssignedAuditEventType()
		{
			return base.Single<IAssignedAuditEventType>();
		}

		IAssignedAuditEventType IBelriZoModelReaderBase.SingleAssignedAuditEventType(Guid id)
		{
			return base.Single<IAssignedAuditEventType>(id);
		}

		IAssignedAuditEventType IBelriZoModelReaderBase.SingleOrDefaultAssignedAuditEventType(Guid id)
		{
			return base.SingleOrDefault<IAssignedAuditEventType>(id);
		}

		IAssignedAuditEventType IBelriZoModelReaderBase.NewAssignedAuditEventType()
		{
			return base.New<IAssignedAuditEventType>();
		}

		IAssignedAuditEventType IBelriZoModelReader.AssignedAuditEventTypeProxy(Guid id)
		{
			// As with the other proxy lookups, this one is reachable only through
			// IBelriZoModelReader.
			return base.GetProxy<IAssignedAuditEventType>(id);
		}

		void IBelriZoModelWriterBase.Create(IAssignedAuditEventType entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(IAssignedAuditEventType entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(IAssignedAuditEventType entity)
		{
			base.Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteAssignedAuditEventTypeById(Guid id)
		{
			base.DeleteById<IAssignedAuditEventType>(id);
		}

		void IBelriZoModelWriter.Create(IAssignedAuditEventType entity, Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAssignedAuditEventType entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAssignedAuditEventType entity, Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IAssignedAuditEventType entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(IAssignedAuditEventType entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IAssignedAuditEventType entity)
		{
			base.SaveAndFlush<IAssignedAuditEventType>(entity);
		}

		IAssignedAuditEventType IBelriZoModelWriter.Merge(IAssignedAuditEventType entity)
		{
			return base.Merge<IAssignedAuditEventType>(entity);
		}

		IAssignedAuditEventType IBelriZoModelWriter.MergeAndFlush(IAssignedAuditEventType entity)
		{
			return base.MergeAndFlush<IAssignedAuditEventType>(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(IAssignedAuditEventType entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAssignedAuditEventTypeByIdAndFlush(Guid id)
		{
			base.DeleteByIdAndFlush<IAssignedAuditEventType>(id);
		}

		void IBelriZoModelWriter.LockAssignedAuditEventTypeTable()
		{
			// A default Write lock is taken on the AssignedAuditEventType table; the overload
			// below accepts another level.
			base.Lock<IAssignedAuditEventType>(TableLockLevel.Write);
		}

		void IBelriZoModelWriter.LockAssignedAuditEventTypeTable(TableLockLevel lockLevel)
		{
			base.Lock<IAssignedAuditEventType>(lockLevel);
		}

		/// <summary>
		/// AuditEvent rows are exposed through the same plain members as the other entities. There
		/// are no revision readers, unlike IRevisionHistory, which is reached only through
		/// GetRevisionEntity and GetRevisionEntities.
		/// </summary>
		IQueryable<IAuditEvent> IBelriZoModelReaderBase.AuditEvents
		{
			get
			{
				return base.Linq<IAuditEvent>();
			}
		}

		ICriteria IBelriZoModelReaderBase.AuditEventCriteriaQuery()
		{
			return base.Criteria<IAuditEvent>();
		}

		IReadOnlyList<IAuditEvent> IBelriZoModelReaderBase.ListAuditEvents()
		{
			return base.List<IAuditEvent>();
		}

		bool IBelriZoModelReaderBase.AnyAuditEvents()
		{
			return base.Any<IAuditEvent>();
		}

		long IBelriZoModelReaderBase.CountAuditEvents()
		{
			return base.Count<IAuditEvent>();
		}

		IAuditEvent IBelriZoModelReaderBase.SingleAuditEvent()
		{
			return base.Single<IAuditEvent>();
		}

		IAuditEvent IBelriZoModelReaderBase.SingleAuditEvent(Guid id)
		{
			return base.Single<IAuditEvent>(id);
		}

		IAuditEvent IBelriZoModelReaderBase.SingleOrDefaultAuditEvent(Guid id)
		{
			return base.SingleOrDefault<IAuditEvent>(id);
		}

		IAuditEvent IBelriZoModelReaderBase.NewAuditEvent()
		{
			return base.New<IAuditEvent>();
		}

		IAuditEvent IBelriZoModelReader.AuditEventProxy(Guid id)
		{
			return base.GetProxy<IAuditEvent>(id);
		}

		void IBelriZoModelWriterBase.Create(IAuditEvent entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(IAuditEvent entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(IAuditEvent entity)
		{
			base.Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteAuditEventById(Guid id)
		{
			base.DeleteById<IAuditEvent>(id);
		}

		void IBelriZoModelWriter.Create(IAuditEvent entity, Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAuditEvent entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAuditEvent entity, Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IAuditEvent entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(IAuditEvent entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IAuditEvent entity)
		{
			base.SaveAndFlush<IAuditEvent>(entity);
		}

		IAuditEvent IBelriZoModelWriter.Merge(IAuditEvent entity)
		{
			return base.Merge<IAuditEvent>(entity);
		}

		IAuditEvent IBelriZoModelWriter.MergeAndFlush(IAuditEvent entity)
		{
			// Returns the merged AuditEvent that TypedWriter gives back after the flush, so
			// callers should keep using that result.
			return base.MergeAndFlush<IAuditEvent>(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(IAuditEvent entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAuditEventByIdAndFlush(Guid id)
		{
			base.DeleteByIdAndFlush<IAuditEvent>(id);
		}

		void IBelriZoModelWriter.LockAuditEventTable()
		{
			base.Lock<IAuditEvent>(TableLockLevel.Write);
		}

		void IBelriZoModelWriter.LockAuditEventTable(TableLockLevel lockLevel)
		{
			base.Lock<IAuditEvent>(lockLevel);
		}

		/// <summary>
		/// AuditSession follows the AuditEvent layout exactly: plain queries, a proxy lookup,
		/// writes and locks, with no revision members.
		/// </summary>
		IQueryable<IAuditSession> IBelriZoModelReaderBase.AuditSessions
		{
			get
			{
				return base.Linq<IAuditSession>();
			}
		}

		ICriteria IBelriZoModelReaderBase.AuditSessionCriteriaQuery()
		{
			return base.Criteria<IAuditSession>();
		}

		IReadOnlyList<IAuditSession> IBelriZoModelReaderBase.ListAuditSessions()
		{
			return base.List<IAuditSession>();
		}

		bool IBelriZoModelReaderBase.AnyAuditSessions()
		{
			return base.Any<IAuditSession>();
		}

		long IBelriZoModelReaderBase.CountAuditSessions()
		{
			return base.Count<IAuditSession>();
		}

		IAuditSession IBelriZoModelReaderBase.SingleAuditSession()
		{
			return base.Single<IAuditSession>();
		}

		IAuditSession IBelriZoModelReaderBase.SingleAuditSession(Guid id)
		{
			return base.Single<IAuditSession>(id);
		}

		IAuditSession IBelriZoModelReaderBase.SingleOrDefaultAuditSession(Guid id)
		{
			return base.SingleOrDefault<IAuditSession>(id);
		}

		IAuditSession IBelriZoModelReaderBase.NewAuditSession()
		{
			return base.New<IAuditSession>();
		}

		IAuditSession IBelriZoModelReader.AuditSessionProxy(Guid id)
		{
			return base.GetProxy<IAuditSession>(id);
		}

		void IBelriZoModelWriterBase.Create(IAuditSession entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(IAuditSession entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(IAuditSession entity)
		{
			base.Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteAuditSessionById(Guid id)
		{
			base.DeleteById<IAuditSession>(id);
		}

		void IBelriZoModelWriter.Create(IAuditSession entity, Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAuditSession entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IAuditSession entity, Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IAuditSession entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(IAuditSession entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IAuditSession entity)
		{
			base.SaveAndFlush<IAuditSession>(entity);
		}

		IAuditSession IBelriZoModelWriter.Merge(IAuditSession entity)
		{
			return base.Merge<IAuditSession>(entity);
		}

		IAuditSession IBelriZoModelWriter.MergeAndFlush(IAuditSession entity)
		{
			return base.MergeAndFlush<IAuditSession>(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(IAuditSession entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAuditSessionByIdAndFlush(Guid id)
		{
			base.DeleteByIdAndFlush<IAuditSession>(id);
		}

		void IBelriZoModelWriter.LockAuditSessionTable()
		{
			// A parameterless lock on the AuditSession table asks for TableLockLevel.Write.
			base.Lock<IAuditSession>(TableLockLevel.Write);
		}

		void IBelriZoModelWriter.LockAuditSessionTable(TableLockLevel lockLevel)
		{
			base.Lock<IAuditSession>(lockLevel);
		}

		/// <summary>
		/// The Challenge block has no revision members. Its plural adds s, giving Challenges,
		/// ListChallenges and CountChallenges.
		/// </summary>
		IQueryable<IChallenge> IBelriZoModelReaderBase.Challenges
		{
			get
			{
				return base.Linq<IChallenge>();
			}
		}

		ICriteria IBelriZoModelReaderBase.ChallengeCriteriaQuery()
		{
			return base.Criteria<IChallenge>();
		}

		IReadOnlyList<IChallenge> IBelriZoModelReaderBase.ListChallenges()
		{
			return base.List<IChallenge>();
		}

		bool IBelriZoModelReaderBase.AnyChallenges()
		{
			return base.Any<IChallenge>();
		}

		long IBelriZoModelReaderBase.CountChallenges()
		{
			return base.Count<IChallenge>();
		}

		IChallenge IBelriZoModelReaderBase.SingleChallenge()
		{
			return base.Single<IChallenge>();
		}

		IChallenge IBelriZoModelReaderBase.SingleChallenge(Guid id)
		{
			return base.Single<IChallenge>(id);
		}

		IChallenge IBelriZoModelReaderBase.SingleOrDefaultChallenge(Guid id)
		{
			return base.SingleOrDefault<IChallenge>(id);
		}

		IChallenge IBelriZoModelReaderBase.NewChallenge()
		{
			return base.New<IChallenge>();
		}

		IChallenge IBelriZoModelReader.ChallengeProxy(Guid id)
		{
			return base.GetProxy<IChallenge>(id);
		}

		void IBelriZoModelWriterBase.Create(IChallenge entity)
		{
			base.Create(entity);
		}

		void IBelriZoModelWriterBase.Update(IChallenge entity)
		{
			base.Update(entity);
		}

		void IBelriZoModelWriterBase.Delete(IChallenge entity)
		{
			base.Delete(entity);
		}

		void IBelriZoModelWriterBase.DeleteChallengeById(Guid id)
		{
			base.DeleteById<IChallenge>(id);
		}

		void IBelriZoModelWriter.Create(IChallenge entity, Guid id)
		{
			base.Create(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(IChallenge entity)
		{
			base.CreateAndFlush(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IChallenge entity, Guid id)
		{
			base.CreateAndFlush(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IChallenge entity)
		{
			base.UpdateAndFlush(entity);
		}

		void IBelriZoModelWriter.Save(IChallenge entity)
		{
			base.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IChallenge entity)
		{
			base.SaveAndFlush<IChallenge>(entity);
		}

		IChallenge IBelriZoModelWriter.Merge(IChallenge entity)
		{
			// Returns whatever TypedWriter.Merge hands back for the Challenge, so callers should
			// carry on with the returned reference.
			return base.Merge<IChallenge>(entity);
		}

		IChallenge IBelriZoModelWriter.MergeAndFlush(IChallenge entity)
		{
			return base.MergeAndFlush<IChallenge>(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(IChallenge entity)
		{
			base.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteChallengeByIdAndFlush(Guid id)
		{
			base.DeleteByIdAndFlush<IChallenge>(id);
		}

		void IBelriZoModelWriter.LockChallengeTable()
		{
			// Without an argument, the Challenge table is locked at TableLockLevel.Write.
			base.Lock<IChallenge>(TableLockLevel.Write);
		}

		void IBelriZoModelWriter.LockChallengeTable(TableLockLevel lockLevel)
		{
			base.Lock<IChallenge>(lockLevel);
		}

		/// <summary>
		/// The plural is irregular: the property is ChallengePolicies while the type is
		/// IChallengePolicy, so a text search for ChallengePolicy does not match this member's
		/// name.
		/// </summary>
		IQueryable<IChallengePolicy> IBelriZoModelReaderBase.ChallengePolicies
		{
			get
			{
				// Like the other queryable properties, this returns an IQueryable of the entity
				// interface, so callers can add further LINQ operators to it.
				return base.Linq<IChallengePolicy>();
			}
		}
	}
}
