/*
 * Adapts one MelveTec DataRepository to the typed identity-model reader and writer interfaces. It
 * forwards each call for users, roles, user policies, user options and user directories to the
 * repository's generic method for that entity type. The only state is the repository held in
 * _repo, so every call on a wrapper reaches the same repository. Each entity type gets the same
 * set of members: query sources, listing and counting, single lookups, create, update, delete and
 * merge with or without flush, proxies and table locks. Transactions stay with the repository's
 * creator: both commit members throw and Dispose does nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Collections.ObjectModel;
using NHibernate;
using NHibernate.Criterion;
using MelveTec;

namespace BeltaTor.Model
{
	/// <summary>
	/// Marked obsolete so that uses raise a warning pointing to the typed repository factory. Being
	/// internal and sealed, it is reached from outside this assembly only through the extension
	/// method.
	/// </summary>
	[Obsolete("Inject the typed repository factory directly.")]
	sealed internal class DataRepositoryIdentityModelWriter : IIdentityModelWriter
	{
		/// <summary>
		/// The single repository that every member forwards to. It is set once in the constructor
		/// and never reassigned, so all calls on one wrapper share that repository's state.
		/// </summary>
		readonly MelveTec.DataRepository _repo;
		/// <summary>
		/// Rejecting null here means none of the forwarding members needs its own null check. The
		/// repository is taken as given; the wrapper does not open or configure it.
		/// </summary>
		public DataRepositoryIdentityModelWriter(MelveTec.DataRepository repo)
		{
			if(repo == null)
				throw new ArgumentNullException("repo");

			_repo = repo;
		}

		#region IWriterBase

		IDictionary<object, object> MelveTec.Typed.IReaderBase.Cache
		{
			get
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Reports the repository's isolation level unchanged; the wrapper keeps no isolation
		/// setting of its own.
		/// </summary>
		IsolationLevel? MelveTec.Typed.IReaderBase.TransactionIsolationLevel
		{
			get
			{
				return _repo.TransactionIsolationLevel;
			}
		}

		NHibernate.IQuery MelveTec.Typed.IReaderBase.HqlQuery(string hqlQuery)
		{
			return _repo.Hql(hqlQuery);
		}

		/// <summary>
		/// This overload binds positional parameters. The repository's Hql takes the mode before
		/// the query text, so the arguments are reordered on the way through.
		/// </summary>
		NHibernate.IQuery MelveTec.Typed.IReaderBase.HqlQuery(string hqlQuery, MelveTec.HqlMode mode, params object[] parameters)
		{
			return _repo.Hql(mode, hqlQuery, parameters);
		}

		/// <summary>
		/// Named-parameter counterpart of the overload above, with the same reordering. When
		/// callers pass QueryParam values, this more specific params overload is chosen over the
		/// object[] one.
		/// </summary>
		NHibernate.IQuery MelveTec.Typed.IReaderBase.HqlQuery(string hqlQuery, MelveTec.HqlMode mode, params MelveTec.QueryParam[] namedParameters)
		{
			return _repo.Hql(mode, hqlQuery, namedParameters);
		}

		/// <summary>
		/// Always throws, because the transaction belongs to whoever created it, not to this
		/// wrapper. FlushAndCommit below follows the same rule, so no member of this class ends a
		/// transaction.
		/// </summary>
		void MelveTec.Typed.IWriterBase.Commit()
		{
			throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
		}

		#endregion

		#region IWriter

		/// <summary>
		/// The result cannot tell callers how many rows were removed: it is 0 even when the HQL did
		/// delete rows.
		/// </summary>
		int MelveTec.Typed.IWriter.HqlDelete(string hqlQuery)
		{
			_repo.DeleteUsingHql(hqlQuery);

			// CoreDataAccess doesn't return the number of records affected.
			return 0;
		}


		/// <summary>
		/// Pushes pending changes through the repository without ending the transaction. Writing
		/// out is allowed here while committing stays with the transaction's owner.
		/// </summary>
		void MelveTec.Typed.IWriter.Flush()
		{
			_repo.Flush();
		}

		/// <summary>
		/// Throws for the same reason as Commit. Callers that need the flush alone should use Flush
		/// and leave the commit to the transaction's creator.
		/// </summary>
		void MelveTec.Typed.IWriter.FlushAndCommit()
		{
			throw new NotImplementedException("The transaction must be committed by the TransactionDataScope or creator of the transaction when using the DataRepository wrapper.");
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Disposing the wrapper leaves the repository untouched. A using block around the wrapper
		/// therefore does not end the repository's lifetime; its creator must dispose it.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Do nothing.
		}

		#endregion

		#region IdentityModel

		#region reader base

		/// <summary>
		/// Exposes the repository's LINQ source for users so callers can compose their own filters.
		/// The same shape repeats for every entity type below.
		/// </summary>
		IQueryable<BeltaTor.Model.IUser> IIdentityModelReaderBase.Users
		{
			get
			{
				return _repo.Linq<BeltaTor.Model.IUser>();
			}
		}

		/// <summary>
		/// Starts an NHibernate criteria query rooted at the user entity; callers add restrictions
		/// and run it themselves.
		/// </summary>
		NHibernate.ICriteria IIdentityModelReaderBase.UserCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IUser>();
		}

		/// <summary>
		/// Wraps the repository's list in a ReadOnlyCollection, so callers receive an IReadOnlyList
		/// and cannot add or remove items through it.
		/// </summary>
		IReadOnlyList<BeltaTor.Model.IUser> IIdentityModelReaderBase.ListUsers()
		{
			return new ReadOnlyCollection<BeltaTor.Model.IUser>(_repo.List<BeltaTor.Model.IUser>());
		}

		Boolean IIdentityModelReaderBase.AnyUsers()
		{
			return _repo.Any<BeltaTor.Model.IUser>();
		}

		Int64 IIdentityModelReaderBase.CountUsers()
		{
			return _repo.Count<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser IIdentityModelReaderBase.SingleUser()
		{
			return _repo.Single<BeltaTor.Model.IUser>();
		}

		/// <summary>
		/// This lookup does not return null for a missing row as long as New yields an instance.
		/// For an id with no stored user, SingleOrDefault gives null and the ?? falls back to New,
		/// which is not given the requested id. An unknown id therefore returns a blank user, so
		/// use SingleOrDefaultUser to test whether a user exists.
		/// </summary>
		BeltaTor.Model.IUser IIdentityModelReaderBase.SingleUser(Guid id)
		{
			return _repo.SingleOrDefault<BeltaTor.Model.IUser>(id) ?? _repo.New<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser IIdentityModelReaderBase.SingleOrDefaultUser(Guid id)
		{
			// Returns null for an unknown id, unlike SingleUser(Guid), which substitutes a new
			// instance.
			return _repo.SingleOrDefault<BeltaTor.Model.IUser>(id);
		}

		BeltaTor.Model.IUser IIdentityModelReaderBase.NewUser()
		{
			return _repo.New<BeltaTor.Model.IUser>();
		}

		/// <summary>
		/// Declared on IIdentityModelReader rather than the base reader. It returns whatever the
		/// repository's GetProxy gives for the id instead of a loaded entity.
		/// </summary>
		BeltaTor.Model.IUser IIdentityModelReader.UserProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IUser>(id);
		}

		#endregion

		#region writer base

		/// <summary>
		/// Base writer members forward to the matching repository call and issue no Flush of their
		/// own. Their changes go out on a later Flush or on one of the AndFlush members.
		/// </summary>
		void IIdentityModelWriterBase.Create(BeltaTor.Model.IUser entity)
		{
			_repo.Create(entity);
		}

		void IIdentityModelWriterBase.Update(BeltaTor.Model.IUser entity)
		{
			_repo.Update(entity);
		}

		void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUser entity)
		{
			_repo.Delete(entity);
		}

		/// <summary>
		/// Delete needs the entity itself, so the user is loaded with Single first. For an unknown
		/// id the outcome is whatever Single does, not the New fallback that SingleUser(Guid) uses.
		/// </summary>
		void IIdentityModelWriterBase.DeleteUserById(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUser>(id);
			_repo.Delete(entity);
		}

		/// <summary>
		/// Hands the caller-chosen id to the repository together with the entity.
		/// </summary>
		void IIdentityModelWriter.Create(BeltaTor.Model.IUser entity, Guid id)
		{
			_repo.Create(entity, id);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.CreateAndFlush(entity);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUser entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}

		void IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.UpdateAndFlush(entity);
		}

		void IIdentityModelWriter.Save(BeltaTor.Model.IUser entity)
		{
			_repo.Save(entity);
		}

		void IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.SaveAndFlush(entity);
		}

		/// <summary>
		/// Returns what the repository's Merge returns rather than the argument passed in, so
		/// callers should continue with the returned instance.
		/// </summary>
		BeltaTor.Model.IUser IIdentityModelWriter.Merge(BeltaTor.Model.IUser entity)
		{
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IUser IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUser entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Built from three calls rather than DeleteAndFlush: load with Single, mark the entity for
		/// deletion, then Flush so the delete is sent before the method returns. Putting Flush
		/// before Delete would leave the delete pending.
		/// </summary>
		void IIdentityModelWriter.DeleteUserByIdAndFlush(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUser>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		/// <summary>
		/// Locks the user table without passing a level; the overload below forwards a
		/// caller-chosen TableLockLevel.
		/// </summary>
		void IIdentityModelWriter.LockUserTable()
		{
			_repo.Lock<BeltaTor.Model.IUser>();
		}

		void IIdentityModelWriter.LockUserTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IUser>(lockLevel);
		}

		#endregion

		#region reader base

		/// <summary>
		/// The role members mirror the user members one for one and differ only in the entity type
		/// handed to the repository.
		/// </summary>
		IQueryable<BeltaTor.Model.IRole> IIdentityModelReaderBase.Roles
		{
			get
			{
				return _repo.Linq<BeltaTor.Model.IRole>();
			}
		}

		NHibernate.ICriteria IIdentityModelReaderBase.RoleCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IRole>();
		}

		IReadOnlyList<BeltaTor.Model.IRole> IIdentityModelReaderBase.ListRoles()
		{
			// Read-only wrapper over the repository's role list, as for users.
			return new ReadOnlyCollection<BeltaTor.Model.IRole>(_repo.List<BeltaTor.Model.IRole>());
		}

		Boolean IIdentityModelReaderBase.AnyRoles()
		{
			return _repo.Any<BeltaTor.Model.IRole>();
		}

		Int64 IIdentityModelReaderBase.CountRoles()
		{
			return _repo.Count<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole IIdentityModelReaderBase.SingleRole()
		{
			return _repo.Single<BeltaTor.Model.IRole>();
		}

		/// <summary>
		/// Same fallback as SingleUser(Guid): an unknown id yields a new role from New rather than
		/// null, and that role does not carry the requested id.
		/// </summary>
		BeltaTor.Model.IRole IIdentityModelReaderBase.SingleRole(Guid id)
		{
			return _repo.SingleOrDefault<BeltaTor.Model.IRole>(id) ?? _repo.New<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole IIdentityModelReaderBase.SingleOrDefaultRole(Guid id)
		{
			return _repo.SingleOrDefault<BeltaTor.Model.IRole>(id);
		}

		BeltaTor.Model.IRole IIdentityModelReaderBase.NewRole()
		{
			return _repo.New<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole IIdentityModelReader.RoleProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IRole>(id);
		}

		#endregion

		#region writer base

		void IIdentityModelWriterBase.Create(BeltaTor.Model.IRole entity)
		{
			_repo.Create(entity);
		}

		void IIdentityModelWriterBase.Update(BeltaTor.Model.IRole entity)
		{
			_repo.Update(entity);
		}

		void IIdentityModelWriterBase.Delete(BeltaTor.Model.IRole entity)
		{
			_repo.Delete(entity);
		}

		/// <summary>
		/// Loads and then deletes, because the repository's Delete takes the entity; a missing id
		/// is left to Single's behaviour.
		/// </summary>
		void IIdentityModelWriterBase.DeleteRoleById(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IRole>(id);
			_repo.Delete(entity);
		}

		void IIdentityModelWriter.Create(BeltaTor.Model.IRole entity, Guid id)
		{
			_repo.Create(entity, id);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.CreateAndFlush(entity);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IRole entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}

		void IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.UpdateAndFlush(entity);
		}

		void IIdentityModelWriter.Save(BeltaTor.Model.IRole entity)
		{
			_repo.Save(entity);
		}

		void IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.SaveAndFlush(entity);
		}

		BeltaTor.Model.IRole IIdentityModelWriter.Merge(BeltaTor.Model.IRole entity)
		{
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IRole IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IRole entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Delete and then Flush, in that order, so the role's removal is written out before the
		/// method returns.
		/// </summary>
		void IIdentityModelWriter.DeleteRoleByIdAndFlush(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IRole>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IIdentityModelWriter.LockRoleTable()
		{
			_repo.Lock<BeltaTor.Model.IRole>();
		}

		/// <summary>
		/// Forwards the caller's lock level unchanged to the role table lock.
		/// </summary>
		void IIdentityModelWriter.LockRoleTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IRole>(lockLevel);
		}

		#endregion

		#region reader base

		/// <summary>
		/// The user policy members repeat the same pattern against the policy entity.
		/// </summary>
		IQueryable<BeltaTor.Model.IUserPolicy> IIdentityModelReaderBase.UserPolicies
		{
			get
			{
				return _repo.Linq<BeltaTor.Model.IUserPolicy>();
			}
		}

		NHibernate.ICriteria IIdentityModelReaderBase.UserPolicyCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IUserPolicy>();
		}

		IReadOnlyList<BeltaTor.Model.IUserPolicy> IIdentityModelReaderBase.ListUserPolicies()
		{
			return new ReadOnlyCollection<BeltaTor.Model.IUserPolicy>(_repo.List<BeltaTor.Model.IUserPolicy>());
		}

		Boolean IIdentityModelReaderBase.AnyUserPolicies()
		{
			return _repo.Any<BeltaTor.Model.IUserPolicy>();
		}

		Int64 IIdentityModelReaderBase.CountUserPolicies()
		{
			return _repo.Count<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.SingleUserPolicy()
		{
			return _repo.Single<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.SingleUserPolicy(Guid id)
		{
			// Falls back to a fresh policy from New when the id is not found, so this lookup
			// cannot be used to test whether a policy exists; use SingleOrDefaultUserPolicy for
			// that.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserPolicy>(id) ?? _repo.New<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.SingleOrDefaultUserPolicy(Guid id)
		{
			// Returns null when no policy has this id.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserPolicy>(id);
		}

		BeltaTor.Model.IUserPolicy IIdentityModelReaderBase.NewUserPolicy()
		{
			return _repo.New<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy IIdentityModelReader.UserPolicyProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IUserPolicy>(id);
		}

		#endregion

		#region writer base

		void IIdentityModelWriterBase.Create(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Create(entity);
		}

		void IIdentityModelWriterBase.Update(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Update(entity);
		}

		void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Delete(entity);
		}

		/// <summary>
		/// Loads the policy with Single before deleting it, since Delete takes the entity rather
		/// than an id.
		/// </summary>
		void IIdentityModelWriterBase.DeleteUserPolicyById(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUserPolicy>(id);
			_repo.Delete(entity);
		}

		void IIdentityModelWriter.Create(BeltaTor.Model.IUserPolicy entity, Guid id)
		{
			_repo.Create(entity, id);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.CreateAndFlush(entity);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserPolicy entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}

		void IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.UpdateAndFlush(entity);
		}

		void IIdentityModelWriter.Save(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Save(entity);
		}

		void IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.SaveAndFlush(entity);
		}

		BeltaTor.Model.IUserPolicy IIdentityModelWriter.Merge(BeltaTor.Model.IUserPolicy entity)
		{
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IUserPolicy IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Explicit Delete followed by Flush, which sends the policy's removal before returning.
		/// </summary>
		void IIdentityModelWriter.DeleteUserPolicyByIdAndFlush(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUserPolicy>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IIdentityModelWriter.LockUserPolicyTable()
		{
			_repo.Lock<BeltaTor.Model.IUserPolicy>();
		}

		/// <summary>
		/// Lock level chosen by the caller and passed through as is.
		/// </summary>
		void IIdentityModelWriter.LockUserPolicyTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IUserPolicy>(lockLevel);
		}

		#endregion

		#region reader base

		/// <summary>
		/// The user options members use the same name for the single entity and the collection, and
		/// otherwise follow the pattern above.
		/// </summary>
		IQueryable<BeltaTor.Model.IUserOptions> IIdentityModelReaderBase.UserOptions
		{
			get
			{
				return _repo.Linq<BeltaTor.Model.IUserOptions>();
			}
		}

		NHibernate.ICriteria IIdentityModelReaderBase.UserOptionsCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IUserOptions>();
		}

		IReadOnlyList<BeltaTor.Model.IUserOptions> IIdentityModelReaderBase.ListUserOptions()
		{
			return new ReadOnlyCollection<BeltaTor.Model.IUserOptions>(_repo.List<BeltaTor.Model.IUserOptions>());
		}

		Boolean IIdentityModelReaderBase.AnyUserOptions()
		{
			return _repo.Any<BeltaTor.Model.IUserOptions>();
		}

		Int64 IIdentityModelReaderBase.CountUserOptions()
		{
			return _repo.Count<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions IIdentityModelReaderBase.SingleUserOptions()
		{
			return _repo.Single<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions IIdentityModelReaderBase.SingleUserOptions(Guid id)
		{
			// Unknown ids yield a new options instance from New instead of null, and the instance
			// is not given the requested id.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserOptions>(id) ?? _repo.New<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions IIdentityModelReaderBase.SingleOrDefaultUserOptions(Guid id)
		{
			// Null for an unknown id; this is the lookup to use when absence matters.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserOptions>(id);
		}

		BeltaTor.Model.IUserOptions IIdentityModelReaderBase.NewUserOptions()
		{
			return _repo.New<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions IIdentityModelReader.UserOptionsProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IUserOptions>(id);
		}

		#endregion

		#region writer base

		void IIdentityModelWriterBase.Create(BeltaTor.Model.IUserOptions entity)
		{
			_repo.Create(entity);
		}

		void IIdentityModelWriterBase.Update(BeltaTor.Model.IUserOptions entity)
		{
			_repo.Update(entity);
		}

		void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserOptions entity)
		{
			_repo.Delete(entity);
		}

		/// <summary>
		/// Load then delete, because the repository's Delete needs the entity.
		/// </summary>
		void IIdentityModelWriterBase.DeleteUserOptionsById(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUserOptions>(id);
			_repo.Delete(entity);
		}

		void IIdentityModelWriter.Create(BeltaTor.Model.IUserOptions entity, Guid id)
		{
			_repo.Create(entity, id);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			_repo.CreateAndFlush(entity);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserOptions entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}

		void IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			_repo.UpdateAndFlush(entity);
		}

		void IIdentityModelWriter.Save(BeltaTor.Model.IUserOptions entity)
		{
			_repo.Save(entity);
		}

		void IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			_repo.SaveAndFlush(entity);
		}

		BeltaTor.Model.IUserOptions IIdentityModelWriter.Merge(BeltaTor.Model.IUserOptions entity)
		{
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IUserOptions IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUserOptions entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Delete and then Flush, so the removal is written before returning; the order matters for
		/// the same reason as for users.
		/// </summary>
		void IIdentityModelWriter.DeleteUserOptionsByIdAndFlush(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUserOptions>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IIdentityModelWriter.LockUserOptionsTable()
		{
			_repo.Lock<BeltaTor.Model.IUserOptions>();
		}

		/// <summary>
		/// Forwards the caller's lock level to the options table lock.
		/// </summary>
		void IIdentityModelWriter.LockUserOptionsTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IUserOptions>(lockLevel);
		}

		#endregion

		#region reader base

		/// <summary>
		/// The user directory members close out the same pattern for the directory entity.
		/// </summary>
		IQueryable<BeltaTor.Model.IUserDirectory> IIdentityModelReaderBase.UserDirectories
		{
			get
			{
				return _repo.Linq<BeltaTor.Model.IUserDirectory>();
			}
		}

		NHibernate.ICriteria IIdentityModelReaderBase.UserDirectoryCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IUserDirectory>();
		}

		IReadOnlyList<BeltaTor.Model.IUserDirectory> IIdentityModelReaderBase.ListUserDirectories()
		{
			return new ReadOnlyCollection<BeltaTor.Model.IUserDirectory>(_repo.List<BeltaTor.Model.IUserDirectory>());
		}

		Boolean IIdentityModelReaderBase.AnyUserDirectories()
		{
			return _repo.Any<BeltaTor.Model.IUserDirectory>();
		}

		Int64 IIdentityModelReaderBase.CountUserDirectories()
		{
			return _repo.Count<BeltaTor.Model.IUserDirectory>();
		}

		BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleUserDirectory()
		{
			return _repo.Single<BeltaTor.Model.IUserDirectory>();
		}

		BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleUserDirectory(Guid id)
		{
			// An unknown id returns a new directory from New rather than null.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserDirectory>(id) ?? _repo.New<BeltaTor.Model.IUserDirectory>();
		}

		BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.SingleOrDefaultUserDirectory(Guid id)
		{
			// Null for an unknown id, unlike the lookup above.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserDirectory>(id);
		}

		BeltaTor.Model.IUserDirectory IIdentityModelReaderBase.NewUserDirectory()
		{
			return _repo.New<BeltaTor.Model.IUserDirectory>();
		}

		BeltaTor.Model.IUserDirectory IIdentityModelReader.UserDirectoryProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IUserDirectory>(id);
		}

		#endregion

		#region writer base

		void IIdentityModelWriterBase.Create(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.Create(entity);
		}

		void IIdentityModelWriterBase.Update(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.Update(entity);
		}

		void IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.Delete(entity);
		}

		/// <summary>
		/// Loads with Single before deleting, because Delete takes the entity; a missing id is
		/// handled by Single.
		/// </summary>
		void IIdentityModelWriterBase.DeleteUserDirectoryById(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUserDirectory>(id);
			_repo.Delete(entity);
		}

		void IIdentityModelWriter.Create(BeltaTor.Model.IUserDirectory entity, Guid id)
		{
			_repo.Create(entity, id);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.CreateAndFlush(entity);
		}

		void IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserDirectory entity, Guid id)
		{
			_repo.CreateAndFlush(entity, id);
		}

		void IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.UpdateAndFlush(entity);
		}

		void IIdentityModelWriter.Save(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.Save(entity);
		}

		void IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.SaveAndFlush(entity);
		}

		BeltaTor.Model.IUserDirectory IIdentityModelWriter.Merge(BeltaTor.Model.IUserDirectory entity)
		{
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IUserDirectory IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUserDirectory entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Delete followed by Flush, in that order, so the directory's removal is sent before
		/// returning.
		/// </summary>
		void IIdentityModelWriter.DeleteUserDirectoryByIdAndFlush(Guid id)
		{
			var entity = _repo.Single<BeltaTor.Model.IUserDirectory>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IIdentityModelWriter.LockUserDirectoryTable()
		{
			_repo.Lock<BeltaTor.Model.IUserDirectory>();
		}

		/// <summary>
		/// Forwards the caller-chosen lock level unchanged to the directory table lock.
		/// </summary>
		void IIdentityModelWriter.LockUserDirectoryTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IUserDirectory>(lockLevel);
		}

		#endregion

		#endregion

	}
}
