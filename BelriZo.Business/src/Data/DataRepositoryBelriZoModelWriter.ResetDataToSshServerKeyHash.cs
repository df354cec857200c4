/*
 * Implements the reader and writer model interfaces for the ResetData, ResetUser, Setting,
 * SmtpConfig, SshServerKeyHash and SysLog entities, plus table locks for RequireComment, as
 * explicit interface members of one partial class. Every member forwards to the shared _repo
 * field, passing the entity interface as the type argument. Because of that, tracked entities,
 * pending changes and flush timing all live in _repo, and calls through any of these members
 * affect the same state. Plain Create, Update, Save and Delete leave writing to a later flush. The
 * AndFlush variants, and DeleteXByIdAndFlush with its explicit Flush call, push changes out before
 * returning. The audit-revision members throw NotImplementedException instead of reaching _repo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Criterion;
using Pleasant;
using BeltaTor;
using BeltaTor.Model;
using Pleasant.Processing.Database;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using MelveTec;
using MelveTec.Typed;

namespace BelriZo.Business.Data
{
	internal sealed partial class DataRepositoryBelriZoModelWriter: IBelriZoModelWriter
	{
		/// <summary>
		/// The overload without arguments always asks for TableLockLevel.Exclusive. Use the
		/// overload below it when a weaker level is enough.
		/// </summary>
		void IBelriZoModelWriter.LockRequireCommentTable()
		{
			_repo.Lock<IRequireComment>(TableLockLevel.Exclusive);
		}

		/// <summary>
		/// Passes the caller's level straight to _repo.Lock for the RequireComment entity. No other
		/// RequireComment member is defined in this file.
		/// </summary>
		void IBelriZoModelWriter.LockRequireCommentTable(TableLockLevel lockLevel)
		{
			_repo.Lock<IRequireComment>(lockLevel);
		}


		/// <summary>
		/// Each get returns a new queryable from _repo.Linq. Filters and projections added by the
		/// caller are composed onto it rather than run here.
		/// </summary>
		IQueryable<IResetData> IBelriZoModelReaderBase.ResetDatas
		{
			get {
				return _repo.Linq<IResetData>();
			}
		}

		/// <summary>
		/// Returns an NHibernate ICriteria rooted at ResetData, for callers that build queries with
		/// NHibernate.Criterion rather than LINQ.
		/// </summary>
		NHibernate.ICriteria IBelriZoModelReaderBase.ResetDataCriteriaQuery()
		{
			return _repo.Criteria<IResetData>();
		}

		/// <summary>
		/// The list from _repo.List is wrapped, not copied, by ReadOnlyCollection. Callers cannot
		/// add or remove through the result, but it reflects the wrapped list.
		/// </summary>
		IReadOnlyList<IResetData> IBelriZoModelReaderBase.ListResetDatas()
		{
			return new System.Collections.ObjectModel.ReadOnlyCollection<IResetData>(_repo.List<IResetData>());
		}

		/// <summary>
		/// Answers existence through _repo.Any. Callers that only need a yes or no avoid loading
		/// rows through ListResetDatas.
		/// </summary>
		bool IBelriZoModelReaderBase.AnyResetDatas()
		{
			return _repo.Any<IResetData>();
		}

		/// <summary>
		/// The count comes back as a long, so callers should not narrow it to int without checking
		/// the range.
		/// </summary>
		long IBelriZoModelReaderBase.CountResetDatas()
		{
			return _repo.Count<IResetData>();
		}


		/// <summary>
		/// Has no id argument, so the outcome with zero or several ResetData rows is whatever
		/// _repo.Single does for the whole set.
		/// </summary>
		IResetData IBelriZoModelReaderBase.SingleResetData()
		{
			return _repo.Single<IResetData>();
		}

		/// <summary>
		/// Never returns null as long as _repo.New does not. If no row has the id, SingleOrDefault
		/// yields null and the ?? falls through to a fresh instance from New. The id is not passed
		/// to New. Callers cannot use a null check to detect a miss; they need
		/// SingleOrDefaultResetData for that.
		/// </summary>
		IResetData IBelriZoModelReaderBase.SingleResetData(Guid id)
		{
			return _repo.SingleOrDefault<IResetData>(id) ?? _repo.New<IResetData>();
		}

		/// <summary>
		/// Unlike SingleResetData(id), this passes the null from a miss through unchanged.
		/// </summary>
		IResetData IBelriZoModelReaderBase.SingleOrDefaultResetData(Guid id)
		{
			return _repo.SingleOrDefault<IResetData>(id);
		}

		/// <summary>
		/// Only obtains an instance from _repo.New. Nothing is stored until the instance is given
		/// to Create, Save or Merge.
		/// </summary>
		IResetData IBelriZoModelReaderBase.NewResetData()
		{
			return _repo.New<IResetData>();
		}


		/// <summary>
		/// Returns whatever _repo.GetProxy builds for the id. It is meant for referencing a
		/// ResetData by id without going through the Single lookups above.
		/// </summary>
		IResetData IBelriZoModelReader.ResetDataProxy(System.Guid id)
		{
			return _repo.GetProxy<IResetData>(id);
		}

		/// <summary>
		/// No flush happens here, so the insert only reaches the database when _repo flushes later.
		/// </summary>
		void IBelriZoModelWriterBase.Create(IResetData entity)
		{
			_repo.Create<IResetData>(entity);
		}

		/// <summary>
		/// Pairs with UpdateAndFlush below, which hands the flush to _repo in the same call.
		/// </summary>
		void IBelriZoModelWriterBase.Update(IResetData entity)
		{
			_repo.Update<IResetData>(entity);
		}
		void IBelriZoModelWriterBase.Delete(IResetData entity)
		{
			_repo.Delete<IResetData>(entity);
		}

		/// <summary>
		/// Looks the row up with Single rather than SingleOrDefault, then passes the result to
		/// Delete. A missing id is therefore handled by _repo.Single's own rules before any delete
		/// happens.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteResetDataById(Guid id)
		{
			var obj = _repo.Single<IResetData>(id);
			_repo.Delete<IResetData>(obj);
		}

		/// <summary>
		/// Hands the caller's id to _repo.Create together with the entity, instead of the
		/// one-argument form used by IBelriZoModelWriterBase.Create.
		/// </summary>
		void IBelriZoModelWriter.Create(IResetData entity, Guid id)
		{
			_repo.Create<IResetData>(entity, id);
		}


		/// <summary>
		/// Same as Create, but _repo is asked to flush in the same call, so later reads in this
		/// unit see the row.
		/// </summary>
		void IBelriZoModelWriter.CreateAndFlush(IResetData entity)
		{
			_repo.CreateAndFlush<IResetData>(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IResetData entity, Guid id)
		{
			_repo.CreateAndFlush<IResetData>(entity, id);
		}

		/// <summary>
		/// Flushing variant of Update. Both go through _repo, so mixing them on one entity still
		/// acts on the same pending state.
		/// </summary>
		void IBelriZoModelWriter.UpdateAndFlush(IResetData entity)
		{
			_repo.UpdateAndFlush<IResetData>(entity);
		}

		/// <summary>
		/// Save is a separate _repo operation from Create and Update. This wrapper adds no logic to
		/// choose between them.
		/// </summary>
		void IBelriZoModelWriter.Save(IResetData entity)
		{
			_repo.Save<IResetData>(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IResetData entity)
		{
			_repo.SaveAndFlush<IResetData>(entity);
		}

		/// <summary>
		/// Returns _repo.Merge's result. Callers should continue with that returned instance
		/// instead of the argument.
		/// </summary>
		IResetData IBelriZoModelWriter.Merge(IResetData entity)
		{
			return _repo.Merge<IResetData>(entity);
		}


		/// <summary>
		/// Like Merge, but flushes too. The returned instance is again the one to keep using.
		/// </summary>
		IResetData IBelriZoModelWriter.MergeAndFlush(IResetData entity)
		{
			return _repo.MergeAndFlush<IResetData>(entity);
		}


		/// <summary>
		/// Deletes by instance and flushes in one _repo call. DeleteResetDataByIdAndFlush reaches
		/// the same end in three steps starting from an id.
		/// </summary>
		void IBelriZoModelWriter.DeleteAndFlush(IResetData entity)
		{
			_repo.DeleteAndFlush<IResetData>(entity);
		}

		/// <summary>
		/// Lookup, delete, then Flush, in that order. Flushing before Delete would write nothing
		/// for this row, and leaving Flush out gives the same result as DeleteResetDataById.
		/// </summary>
		void IBelriZoModelWriter.DeleteResetDataByIdAndFlush(Guid id)
		{
			var obj = _repo.Single<IResetData>(id);
			_repo.Delete<IResetData>(obj);
			_repo.Flush();
		}

		/// <summary>
		/// Defaults to an exclusive lock on the ResetData table, the same default as the
		/// RequireComment lock above.
		/// </summary>
		void IBelriZoModelWriter.LockResetDataTable()
		{
			_repo.Lock<IResetData>(TableLockLevel.Exclusive);
		}

		void IBelriZoModelWriter.LockResetDataTable(TableLockLevel lockLevel)
		{
			_repo.Lock<IResetData>(lockLevel);
		}


		/// <summary>
		/// Each read returns a fresh queryable over ResetUser from _repo.Linq.
		/// </summary>
		IQueryable<IResetUser> IBelriZoModelReaderBase.ResetUsers
		{
			get {
				return _repo.Linq<IResetUser>();
			}
		}

		NHibernate.ICriteria IBelriZoModelReaderBase.ResetUserCriteriaQuery()
		{
			return _repo.Criteria<IResetUser>();
		}

		IReadOnlyList<IResetUser> IBelriZoModelReaderBase.ListResetUsers()
		{
			return new System.Collections.ObjectModel.ReadOnlyCollection<IResetUser>(_repo.List<IResetUser>());
		}

		bool IBelriZoModelReaderBase.AnyResetUsers()
		{
			return _repo.Any<IResetUser>();
		}

		long IBelriZoModelReaderBase.CountResetUsers()
		{
			return _repo.Count<IResetUser>();
		}


		IResetUser IBelriZoModelReaderBase.SingleResetUser()
		{
			return _repo.Single<IResetUser>();
		}

		/// <summary>
		/// A ResetUser id that is not found yields a new, unsaved instance, not null. For example,
		/// a random Guid with no row gives back whatever _repo.New&lt;IResetUser&gt;() creates.
		/// </summary>
		IResetUser IBelriZoModelReaderBase.SingleResetUser(Guid id)
		{
			return _repo.SingleOrDefault<IResetUser>(id) ?? _repo.New<IResetUser>();
		}

		IResetUser IBelriZoModelReaderBase.SingleOrDefaultResetUser(Guid id)
		{
			return _repo.SingleOrDefault<IResetUser>(id);
		}

		IResetUser IBelriZoModelReaderBase.NewResetUser()
		{
			return _repo.New<IResetUser>();
		}


		IResetUser IBelriZoModelReader.ResetUserProxy(System.Guid id)
		{
			return _repo.GetProxy<IResetUser>(id);
		}

		void IBelriZoModelWriterBase.Create(IResetUser entity)
		{
			_repo.Create<IResetUser>(entity);
		}

		void IBelriZoModelWriterBase.Update(IResetUser entity)
		{
			_repo.Update<IResetUser>(entity);
		}
		void IBelriZoModelWriterBase.Delete(IResetUser entity)
		{
			_repo.Delete<IResetUser>(entity);
		}

		/// <summary>
		/// The ResetUser found through Single is deleted without a flush. The row remains in the
		/// database until _repo flushes.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteResetUserById(Guid id)
		{
			var obj = _repo.Single<IResetUser>(id);
			_repo.Delete<IResetUser>(obj);
		}

		void IBelriZoModelWriter.Create(IResetUser entity, Guid id)
		{
			_repo.Create<IResetUser>(entity, id);
		}


		void IBelriZoModelWriter.CreateAndFlush(IResetUser entity)
		{
			_repo.CreateAndFlush<IResetUser>(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(IResetUser entity, Guid id)
		{
			_repo.CreateAndFlush<IResetUser>(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(IResetUser entity)
		{
			_repo.UpdateAndFlush<IResetUser>(entity);
		}

		void IBelriZoModelWriter.Save(IResetUser entity)
		{
			_repo.Save<IResetUser>(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(IResetUser entity)
		{
			_repo.SaveAndFlush<IResetUser>(entity);
		}

		IResetUser IBelriZoModelWriter.Merge(IResetUser entity)
		{
			return _repo.Merge<IResetUser>(entity);
		}


		IResetUser IBelriZoModelWriter.MergeAndFlush(IResetUser entity)
		{
			return _repo.MergeAndFlush<IResetUser>(entity);
		}


		void IBelriZoModelWriter.DeleteAndFlush(IResetUser entity)
		{
			_repo.DeleteAndFlush<IResetUser>(entity);
		}

		/// <summary>
		/// Same three-step order as the ResetData version: Single, Delete, then Flush on _repo.
		/// </summary>
		void IBelriZoModelWriter.DeleteResetUserByIdAndFlush(Guid id)
		{
			var obj = _repo.Single<IResetUser>(id);
			_repo.Delete<IResetUser>(obj);
			_repo.Flush();
		}

		void IBelriZoModelWriter.LockResetUserTable()
		{
			_repo.Lock<IResetUser>(TableLockLevel.Exclusive);
		}

		void IBelriZoModelWriter.LockResetUserTable(TableLockLevel lockLevel)
		{
			_repo.Lock<IResetUser>(lockLevel);
		}


		/// <summary>
		/// Settings are read through the same _repo as the other entities, so queries here see
		/// changes tracked there.
		/// </summary>
		IQueryable<ISetting> IBelriZoModelReaderBase.Settings
		{
			get {
				return _repo.Linq<ISetting>();
			}
		}

		NHibernate.ICriteria IBelriZoModelReaderBase.SettingCriteriaQuery()
		{
			return _repo.Criteria<ISetting>();
		}

		IReadOnlyList<ISetting> IBelriZoModelReaderBase.ListSettings()
		{
			return new System.Collections.ObjectModel.ReadOnlyCollection<ISetting>(_repo.List<ISetting>());
		}

		bool IBelriZoModelReaderBase.AnySettings()
		{
			return _repo.Any<ISetting>();
		}

		long IBelriZoModelReaderBase.CountSettings()
		{
			return _repo.Count<ISetting>();
		}


		ISetting IBelriZoModelReaderBase.SingleSetting()
		{
			return _repo.Single<ISetting>();
		}

		/// <summary>
		/// Falls back to _repo.New&lt;ISetting&gt;() on a miss, so a settings lookup never hands
		/// null to its caller through this overload.
		/// </summary>
		ISetting IBelriZoModelReaderBase.SingleSetting(Guid id)
		{
			return _repo.SingleOrDefault<ISetting>(id) ?? _repo.New<ISetting>();
		}

		ISetting IBelriZoModelReaderBase.SingleOrDefaultSetting(Guid id)
		{
			return _repo.SingleOrDefault<ISetting>(id);
		}

		ISetting IBelriZoModelReaderBase.NewSetting()
		{
			return _repo.New<ISetting>();
		}


		ISetting IBelriZoModelReader.SettingProxy(System.Guid id)
		{
			return _repo.GetProxy<ISetting>(id);
		}

		/// <summary>
		/// Revision history for Setting is not read through this class. The call throws
		/// NotImplementedException with the same message as the other audit members, and _repo is
		/// not touched.
		/// </summary>
		System.Collections.Generic.IEnumerable<long> IBelriZoModelReader.GetSettingRevisions(Guid id)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		ISetting IBelriZoModelReader.SingleSettingAtRevision(Guid id, long revision)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		/// <summary>
		/// The parameters are ignored and an NHibernate.Envers audit query is never built. Callers
		/// must get revision queries some other way than this wrapper.
		/// </summary>
		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfSettings(bool entitiesOnly, bool includeDeleted)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QuerySettingsAtRevision(long revision, bool includeUnchanged)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		void IBelriZoModelWriterBase.Create(ISetting entity)
		{
			_repo.Create<ISetting>(entity);
		}

		void IBelriZoModelWriterBase.Update(ISetting entity)
		{
			_repo.Update<ISetting>(entity);
		}
		void IBelriZoModelWriterBase.Delete(ISetting entity)
		{
			_repo.Delete<ISetting>(entity);
		}

		/// <summary>
		/// Same lookup-then-delete order as the other ById deletes, with no flush.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteSettingById(Guid id)
		{
			var obj = _repo.Single<ISetting>(id);
			_repo.Delete<ISetting>(obj);
		}

		void IBelriZoModelWriter.Create(ISetting entity, Guid id)
		{
			_repo.Create<ISetting>(entity, id);
		}


		void IBelriZoModelWriter.CreateAndFlush(ISetting entity)
		{
			_repo.CreateAndFlush<ISetting>(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(ISetting entity, Guid id)
		{
			_repo.CreateAndFlush<ISetting>(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(ISetting entity)
		{
			_repo.UpdateAndFlush<ISetting>(entity);
		}

		void IBelriZoModelWriter.Save(ISetting entity)
		{
			_repo.Save<ISetting>(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(ISetting entity)
		{
			_repo.SaveAndFlush<ISetting>(entity);
		}

		ISetting IBelriZoModelWriter.Merge(ISetting entity)
		{
			return _repo.Merge<ISetting>(entity);
		}


		ISetting IBelriZoModelWriter.MergeAndFlush(ISetting entity)
		{
			return _repo.MergeAndFlush<ISetting>(entity);
		}


		void IBelriZoModelWriter.DeleteAndFlush(ISetting entity)
		{
			_repo.DeleteAndFlush<ISetting>(entity);
		}

		/// <summary>
		/// Flush is called on _repo as a whole, so any other pending changes in it are written at
		/// the same time as this Setting deletion.
		/// </summary>
		void IBelriZoModelWriter.DeleteSettingByIdAndFlush(Guid id)
		{
			var obj = _repo.Single<ISetting>(id);
			_repo.Delete<ISetting>(obj);
			_repo.Flush();
		}

		/// <summary>
		/// Exclusive lock on the Setting table. The overload below takes a caller-chosen
		/// TableLockLevel.
		/// </summary>
		void IBelriZoModelWriter.LockSettingTable()
		{
			_repo.Lock<ISetting>(TableLockLevel.Exclusive);
		}

		void IBelriZoModelWriter.LockSettingTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ISetting>(lockLevel);
		}


		/// <summary>
		/// Queryable over SmtpConfig from _repo.Linq, built again on every get.
		/// </summary>
		IQueryable<ISmtpConfig> IBelriZoModelReaderBase.SmtpConfigs
		{
			get {
				return _repo.Linq<ISmtpConfig>();
			}
		}

		NHibernate.ICriteria IBelriZoModelReaderBase.SmtpConfigCriteriaQuery()
		{
			return _repo.Criteria<ISmtpConfig>();
		}

		IReadOnlyList<ISmtpConfig> IBelriZoModelReaderBase.ListSmtpConfigs()
		{
			return new System.Collections.ObjectModel.ReadOnlyCollection<ISmtpConfig>(_repo.List<ISmtpConfig>());
		}

		bool IBelriZoModelReaderBase.AnySmtpConfigs()
		{
			return _repo.Any<ISmtpConfig>();
		}

		long IBelriZoModelReaderBase.CountSmtpConfigs()
		{
			return _repo.Count<ISmtpConfig>();
		}


		ISmtpConfig IBelriZoModelReaderBase.SingleSmtpConfig()
		{
			return _repo.Single<ISmtpConfig>();
		}

		/// <summary>
		/// On a miss this returns a new SmtpConfig from _repo.New. A caller that edits and saves it
		/// adds a row rather than updating one with the given id.
		/// </summary>
		ISmtpConfig IBelriZoModelReaderBase.SingleSmtpConfig(Guid id)
		{
			return _repo.SingleOrDefault<ISmtpConfig>(id) ?? _repo.New<ISmtpConfig>();
		}

		ISmtpConfig IBelriZoModelReaderBase.SingleOrDefaultSmtpConfig(Guid id)
		{
			return _repo.SingleOrDefault<ISmtpConfig>(id);
		}

		ISmtpConfig IBelriZoModelReaderBase.NewSmtpConfig()
		{
			return _repo.New<ISmtpConfig>();
		}


		ISmtpConfig IBelriZoModelReader.SmtpConfigProxy(System.Guid id)
		{
			return _repo.GetProxy<ISmtpConfig>(id);
		}

		/// <summary>
		/// Every SmtpConfig audit member from here on throws NotImplementedException, whatever the
		/// id, revision or flags.
		/// </summary>
		System.Collections.Generic.IEnumerable<long> IBelriZoModelReader.GetSmtpConfigRevisions(Guid id)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		ISmtpConfig IBelriZoModelReader.SingleSmtpConfigAtRevision(Guid id, long revision)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfSmtpConfigs(bool entitiesOnly, bool includeDeleted)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QuerySmtpConfigsAtRevision(long revision, bool includeUnchanged)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		void IBelriZoModelWriterBase.Create(ISmtpConfig entity)
		{
			_repo.Create<ISmtpConfig>(entity);
		}

		void IBelriZoModelWriterBase.Update(ISmtpConfig entity)
		{
			_repo.Update<ISmtpConfig>(entity);
		}
		void IBelriZoModelWriterBase.Delete(ISmtpConfig entity)
		{
			_repo.Delete<ISmtpConfig>(entity);
		}

		/// <summary>
		/// Relies on _repo.Single to find the SmtpConfig. The result goes to Delete unchecked.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteSmtpConfigById(Guid id)
		{
			var obj = _repo.Single<ISmtpConfig>(id);
			_repo.Delete<ISmtpConfig>(obj);
		}

		void IBelriZoModelWriter.Create(ISmtpConfig entity, Guid id)
		{
			_repo.Create<ISmtpConfig>(entity, id);
		}


		void IBelriZoModelWriter.CreateAndFlush(ISmtpConfig entity)
		{
			_repo.CreateAndFlush<ISmtpConfig>(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(ISmtpConfig entity, Guid id)
		{
			_repo.CreateAndFlush<ISmtpConfig>(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(ISmtpConfig entity)
		{
			_repo.UpdateAndFlush<ISmtpConfig>(entity);
		}

		void IBelriZoModelWriter.Save(ISmtpConfig entity)
		{
			_repo.Save<ISmtpConfig>(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(ISmtpConfig entity)
		{
			_repo.SaveAndFlush<ISmtpConfig>(entity);
		}

		ISmtpConfig IBelriZoModelWriter.Merge(ISmtpConfig entity)
		{
			return _repo.Merge<ISmtpConfig>(entity);
		}


		ISmtpConfig IBelriZoModelWriter.MergeAndFlush(ISmtpConfig entity)
		{
			return _repo.MergeAndFlush<ISmtpConfig>(entity);
		}


		void IBelriZoModelWriter.DeleteAndFlush(ISmtpConfig entity)
		{
			_repo.DeleteAndFlush<ISmtpConfig>(entity);
		}

		/// <summary>
		/// Delete is followed by an explicit Flush, so the SmtpConfig removal is written before the
		/// method returns.
		/// </summary>
		void IBelriZoModelWriter.DeleteSmtpConfigByIdAndFlush(Guid id)
		{
			var obj = _repo.Single<ISmtpConfig>(id);
			_repo.Delete<ISmtpConfig>(obj);
			_repo.Flush();
		}

		void IBelriZoModelWriter.LockSmtpConfigTable()
		{
			_repo.Lock<ISmtpConfig>(TableLockLevel.Exclusive);
		}

		void IBelriZoModelWriter.LockSmtpConfigTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ISmtpConfig>(lockLevel);
		}


		/// <summary>
		/// Queryable over SshServerKeyHash rows, composed lazily by the caller.
		/// </summary>
		IQueryable<ISshServerKeyHash> IBelriZoModelReaderBase.SshServerKeyHashes
		{
			get {
				return _repo.Linq<ISshServerKeyHash>();
			}
		}

		NHibernate.ICriteria IBelriZoModelReaderBase.SshServerKeyHashCriteriaQuery()
		{
			return _repo.Criteria<ISshServerKeyHash>();
		}

		IReadOnlyList<ISshServerKeyHash> IBelriZoModelReaderBase.ListSshServerKeyHashes()
		{
			return new System.Collections.ObjectModel.ReadOnlyCollection<ISshServerKeyHash>(_repo.List<ISshServerKeyHash>());
		}

		bool IBelriZoModelReaderBase.AnySshServerKeyHashes()
		{
			return _repo.Any<ISshServerKeyHash>();
		}

		long IBelriZoModelReaderBase.CountSshServerKeyHashes()
		{
			return _repo.Count<ISshServerKeyHash>();
		}


		ISshServerKeyHash IBelriZoModelReaderBase.SingleSshServerKeyHash()
		{
			return _repo.Single<ISshServerKeyHash>();
		}

		/// <summary>
		/// A miss yields a fresh SshServerKeyHash from New, so a null check cannot tell a found
		/// hash from a missing one. SingleOrDefaultSshServerKeyHash keeps that difference.
		/// </summary>
		ISshServerKeyHash IBelriZoModelReaderBase.SingleSshServerKeyHash(Guid id)
		{
			return _repo.SingleOrDefault<ISshServerKeyHash>(id) ?? _repo.New<ISshServerKeyHash>();
		}

		ISshServerKeyHash IBelriZoModelReaderBase.SingleOrDefaultSshServerKeyHash(Guid id)
		{
			return _repo.SingleOrDefault<ISshServerKeyHash>(id);
		}

		ISshServerKeyHash IBelriZoModelReaderBase.NewSshServerKeyHash()
		{
			return _repo.New<ISshServerKeyHash>();
		}


		ISshServerKeyHash IBelriZoModelReader.SshServerKeyHashProxy(System.Guid id)
		{
			return _repo.GetProxy<ISshServerKeyHash>(id);
		}

		/// <summary>
		/// Throws NotImplementedException for every id. SshServerKeyHash revisions are not read
		/// through this class.
		/// </summary>
		System.Collections.Generic.IEnumerable<long> IBelriZoModelReader.GetSshServerKeyHashRevisions(Guid id)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		ISshServerKeyHash IBelriZoModelReader.SingleSshServerKeyHashAtRevision(Guid id, long revision)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QueryRevisionsOfSshServerKeyHashes(bool entitiesOnly, bool includeDeleted)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		NHibernate.Envers.Query.IAuditQuery IBelriZoModelReader.QuerySshServerKeyHashesAtRevision(long revision, bool includeUnchanged)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		void IBelriZoModelWriterBase.Create(ISshServerKeyHash entity)
		{
			_repo.Create<ISshServerKeyHash>(entity);
		}

		void IBelriZoModelWriterBase.Update(ISshServerKeyHash entity)
		{
			_repo.Update<ISshServerKeyHash>(entity);
		}
		void IBelriZoModelWriterBase.Delete(ISshServerKeyHash entity)
		{
			_repo.Delete<ISshServerKeyHash>(entity);
		}

		/// <summary>
		/// Single lookup, then Delete, with no flush, as in the other entity groups.
		/// </summary>
		void IBelriZoModelWriterBase.DeleteSshServerKeyHashById(Guid id)
		{
			var obj = _repo.Single<ISshServerKeyHash>(id);
			_repo.Delete<ISshServerKeyHash>(obj);
		}

		void IBelriZoModelWriter.Create(ISshServerKeyHash entity, Guid id)
		{
			_repo.Create<ISshServerKeyHash>(entity, id);
		}


		void IBelriZoModelWriter.CreateAndFlush(ISshServerKeyHash entity)
		{
			_repo.CreateAndFlush<ISshServerKeyHash>(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(ISshServerKeyHash entity, Guid id)
		{
			_repo.CreateAndFlush<ISshServerKeyHash>(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(ISshServerKeyHash entity)
		{
			_repo.UpdateAndFlush<ISshServerKeyHash>(entity);
		}

		void IBelriZoModelWriter.Save(ISshServerKeyHash entity)
		{
			_repo.Save<ISshServerKeyHash>(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(ISshServerKeyHash entity)
		{
			_repo.SaveAndFlush<ISshServerKeyHash>(entity);
		}

		ISshServerKeyHash IBelriZoModelWriter.Merge(ISshServerKeyHash entity)
		{
			return _repo.Merge<ISshServerKeyHash>(entity);
		}


		ISshServerKeyHash IBelriZoModelWriter.MergeAndFlush(ISshServerKeyHash entity)
		{
			return _repo.MergeAndFlush<ISshServerKeyHash>(entity);
		}


		void IBelriZoModelWriter.DeleteAndFlush(ISshServerKeyHash entity)
		{
			_repo.DeleteAndFlush<ISshServerKeyHash>(entity);
		}

		/// <summary>
		/// Same Single, Delete and Flush sequence as the other DeleteByIdAndFlush members, here for
		/// SshServerKeyHash.
		/// </summary>
		void IBelriZoModelWriter.DeleteSshServerKeyHashByIdAndFlush(Guid id)
		{
			var obj = _repo.Single<ISshServerKeyHash>(id);
			_repo.Delete<ISshServerKeyHash>(obj);
			_repo.Flush();
		}

		/// <summary>
		/// Exclusive lock on the SshServerKeyHash table unless the overload with a lock level is
		/// used.
		/// </summary>
		void IBelriZoModelWriter.LockSshServerKeyHashTable()
		{
			_repo.Lock<ISshServerKeyHash>(TableLockLevel.Exclusive);
		}

		void IBelriZoModelWriter.LockSshServerKeyHashTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ISshServerKeyHash>(lockLevel);
		}


		/// <summary>
		/// Queryable over SysLog entries. Adding filters before enumeration keeps the query from
		/// loading the whole table.
		/// </summary>
		IQueryable<ISysLog> IBelriZoModelReaderBase.SysLogs
		{
			get {
				return _repo.Linq<ISysLog>();
			}
		}

		NHibernate.ICriteria IBelriZoModelReaderBase.SysLogCriteriaQuery()
		{
			return _repo.Criteria<ISysLog>();
		}

		/// <summary>
		/// Loads all SysLog rows through _repo.List and wraps them read-only. CountSysLogs or
		/// AnySysLogs are lighter when only a size or existence check is needed.
		/// </summary>
		IReadOnlyList<ISysLog> IBelriZoModelReaderBase.ListSysLogs()
		{
			return new System.Collections.ObjectModel.ReadOnlyCollection<ISysLog>(_repo.List<ISysLog>());
		}

		bool IBelriZoModelReaderBase.AnySysLogs()
		{
			return _repo.Any<ISysLog>();
		}

		long IBelriZoModelReaderBase.CountSysLogs()
		{
			return _repo.Count<ISysLog>();
		}


		ISysLog IBelriZoModelReaderBase.SingleSysLog()
		{
			return _repo.Single<ISysLog>();
		}

		/// <summary>
		/// As in the other groups, a SysLog id not found gives a new instance from _repo.New
		/// instead of null.
		/// </summary>
		ISysLog IBelriZoModelReaderBase.SingleSysLog(Guid id)
		{
			return _repo.SingleOrDefault<ISysLog>(id) ?? _repo.New<ISysLog>();
		}

		ISysLog IBelriZoModelReaderBase.SingleOrDefaultSysLog(Guid id)
		{
			return _repo.SingleOrDefault<ISysLog>(id);
		}

		ISysLog IBelriZoModelReaderBase.NewSysLog()
		{
			return _repo.New<ISysLog>();
		}


		ISysLog IBelriZoModelReader.SysLogProxy(System.Guid id)
		{
			return _repo.GetProxy<ISysLog>(id);
		}

		/// <summary>
		/// For SysLog, both the revision list and the single-at-revision read throw
		/// NotImplementedException.
		/// </summary>
		System.Collections.Generic.IEnumerable<long> IBelriZoModelReader.GetSysLogRevisions(Guid id)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}

		/// <summary>
		/// The id and revision arguments are never used, because the method throws before any
		/// lookup.
		/// </summary>
		ISysLog IBelriZoModelReader.SingleSysLogAtRevision(Guid id, long revision)
		{
			throw new NotImplementedException("Audit reading not supported by DataRepository wrapper");
		}
	}
}
