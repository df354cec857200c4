/*
 * Explicitly implements the reader and writer interface members for templates, template contents
 * and the identity entities (users, roles, user policies, user options). Each member forwards to
 * _repo with the entity type as the generic argument. Reads come in three forms: a composable
 * query (LINQ or NHibernate criteria), an eager list wrapped read-only, and scalar lookups (any,
 * count, single by id). The by-id deletes first load the entity with Single and then delete it.
 * Their AndFlush variants call _repo.Flush themselves, while the base-interface variants leave the
 * flush to a later call.
 */
using MelveTec;
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using NHibernate;
using NHibernate.Criterion;
using Pleasant;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

namespace BelriZo.Business.Data
{
	internal sealed partial class DataRepositoryBelriZoModelWriter : IBelriZoModelWriter
	{
		#region ITemplate members
		/// <summary>
		/// Hands both the save and the flush to _repo in one call, unlike the by-id deletes below,
		/// which sequence Delete and Flush themselves.
		/// </summary>
		void IBelriZoModelWriter.SaveAndFlush(ITemplate entity)
		{
			_repo.SaveAndFlush(entity);
		}

		/// <summary>
		/// Returns whatever _repo.Merge yields, so callers should continue with the returned
		/// instance rather than assume the argument itself became the tracked one.
		/// </summary>
		ITemplate IBelriZoModelWriter.Merge(ITemplate entity)
		{
			return _repo.Merge(entity);
		}

		/// <summary>
		/// Same as Merge, but through the repository call that also flushes, so the merged state is
		/// written before returning.
		/// </summary>
		ITemplate IBelriZoModelWriter.MergeAndFlush(ITemplate entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(ITemplate entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Loads with Single rather than SingleOrDefault, so what happens for an unknown id is
		/// decided by _repo.Single, not here.
		/// </summary>
		void IBelriZoModelWriter.DeleteTemplateByIdAndFlush(Guid id)
		{
			var entity = _repo.Single<ITemplate>(id);
			_repo.Delete(entity);
			// Flush must come after Delete so the removal just queued is written now; without it
			// this would behave like the base-interface DeleteTemplateContentById, leaving the
			// delete pending.
			_repo.Flush();
		}

		void IBelriZoModelWriter.LockTemplateTable()
		{
			// default(TableLockLevel) is the enum's zero value, so this overload is the same as
			// calling the one below with that level.
			_repo.Lock<ITemplate>(default(TableLockLevel));
		}

		void IBelriZoModelWriter.LockTemplateTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ITemplate>(lockLevel);
		}

		#endregion

		#region ITemplateContent members
		/// <summary>
		/// Each read of the property asks _repo for a new queryable; filters composed on it run
		/// only when the query is enumerated.
		/// </summary>
		IQueryable<ITemplateContent> IBelriZoModelReaderBase.TemplateContents
		{
			get
			{
				return _repo.Linq<ITemplateContent>();
			}
		}

		/// <summary>
		/// Returns a criteria query rooted at template contents, to which callers add restrictions
		/// from NHibernate.Criterion before listing.
		/// </summary>
		ICriteria IBelriZoModelReaderBase.TemplateContentCriteriaQuery()
		{
			return _repo.Criteria<ITemplateContent>();
		}

		IReadOnlyList<ITemplateContent> IBelriZoModelReaderBase.ListTemplateContents()
		{
			// ReadOnlyCollection wraps the list from _repo without copying it, so callers cannot
			// add or remove items through the returned view.
			return new ReadOnlyCollection<ITemplateContent>(_repo.List<ITemplateContent>());
		}

		bool IBelriZoModelReaderBase.AnyTemplateContents()
		{
			return _repo.Any<ITemplateContent>();
		}

		long IBelriZoModelReaderBase.CountTemplateContents()
		{
			// The count is returned as long, matching _repo.Count, so large tables do not overflow
			// an int here.
			return _repo.Count<ITemplateContent>();
		}

		ITemplateContent IBelriZoModelReaderBase.SingleTemplateContent()
		{
			// No id or filter is passed, so the outcome for zero or several rows is whatever
			// _repo.Single does.
			return _repo.Single<ITemplateContent>();
		}

		ITemplateContent IBelriZoModelReaderBase.SingleTemplateContent(Guid id)
		{
			// Never falls back to null: when no row has this id, a fresh unsaved instance from
			// _repo.New is returned. For an unknown id the caller gets a new object, so use
			// SingleOrDefaultTemplateContent when missing and present must be told apart.
			return _repo.SingleOrDefault<ITemplateContent>(id) ?? _repo.New<ITemplateContent>();
		}

		ITemplateContent IBelriZoModelReaderBase.SingleOrDefaultTemplateContent(Guid id)
		{
			// Returns null when the id is not found, unlike the SingleTemplateContent overload
			// above.
			return _repo.SingleOrDefault<ITemplateContent>(id);
		}

		ITemplateContent IBelriZoModelReaderBase.NewTemplateContent()
		{
			// Creates the instance through _repo, the same path SingleTemplateContent(Guid) uses
			// for its fallback.
			return _repo.New<ITemplateContent>();
		}

		/// <summary>
		/// Return a TemplateContent without checking whether the TemplateContent exists.
		/// </summary>
		/// <strong>Use with caution.</strong> The returned TemplateContent may not exist when you perform database operations on it.
		ITemplateContent IBelriZoModelReader.TemplateContentProxy(Guid id)
		{
			return _repo.GetProxy<ITemplateContent>(id);
		}

		void IBelriZoModelWriterBase.Create(global::Pleasant.Templating.ITemplateContent entity)
		{
			// The fully qualified type ties these three members to the parameter type declared by
			// IBelriZoModelWriterBase.
			_repo.Create<global::Pleasant.Templating.ITemplateContent>(entity);
		}

		void IBelriZoModelWriterBase.Update(global::Pleasant.Templating.ITemplateContent entity)
		{
			_repo.Update<global::Pleasant.Templating.ITemplateContent>(entity);
		}

		void IBelriZoModelWriterBase.Delete(global::Pleasant.Templating.ITemplateContent entity)
		{
			_repo.Delete<global::Pleasant.Templating.ITemplateContent>(entity);
		}

		void IBelriZoModelWriterBase.DeleteTemplateContentById(Guid id)
		{
			// Deletes without flushing, so the removal stays pending in _repo until something
			// flushes; compare DeleteTemplateContentByIdAndFlush.
			var entity = _repo.Single<ITemplateContent>(id);
			_repo.Delete<ITemplateContent>(entity);
		}

		void IBelriZoModelWriter.Create(ITemplateContent entity, Guid id)
		{
			// The caller-supplied id is passed to _repo alongside the entity, rather than leaving
			// the id to the repository.
			_repo.Create<ITemplateContent>(entity, id);
		}

		void IBelriZoModelWriter.CreateAndFlush(ITemplateContent entity)
		{
			_repo.CreateAndFlush<ITemplateContent>(entity);
		}

		void IBelriZoModelWriter.CreateAndFlush(ITemplateContent entity, Guid id)
		{
			// Combines the explicit-id create with an immediate flush in a single repository call.
			_repo.CreateAndFlush<ITemplateContent>(entity, id);
		}

		void IBelriZoModelWriter.UpdateAndFlush(ITemplateContent entity)
		{
			_repo.UpdateAndFlush<ITemplateContent>(entity);
		}

		/// <summary>
		/// Uses _repo.Save with the type inferred from the argument, rather than Create or Update
		/// chosen by the caller.
		/// </summary>
		void IBelriZoModelWriter.Save(ITemplateContent entity)
		{
			_repo.Save(entity);
		}

		void IBelriZoModelWriter.SaveAndFlush(ITemplateContent entity)
		{
			_repo.SaveAndFlush(entity);
		}

		ITemplateContent IBelriZoModelWriter.Merge(ITemplateContent entity)
		{
			// The returned instance is the one to keep using; the argument is only passed through
			// to _repo.Merge.
			return _repo.Merge(entity);
		}

		ITemplateContent IBelriZoModelWriter.MergeAndFlush(ITemplateContent entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteAndFlush(ITemplateContent entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		void IBelriZoModelWriter.DeleteTemplateContentByIdAndFlush(Guid id)
		{
			// Same load-then-delete order as the template version: Single supplies the entity,
			// Delete queues it, Flush writes it.
			var entity = _repo.Single<ITemplateContent>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void IBelriZoModelWriter.LockTemplateContentTable()
		{
			// Locks with the zero value of TableLockLevel; pass an explicit level through the
			// other overload to choose another.
			_repo.Lock<ITemplateContent>(default(TableLockLevel));
		}

		void IBelriZoModelWriter.LockTemplateContentTable(TableLockLevel lockLevel)
		{
			_repo.Lock<ITemplateContent>(lockLevel);
		}

		#endregion

		#region IUser members
		/// <summary>
		/// Implements the identity reader for users with the same forwarding pattern as template
		/// contents, only the entity type differs.
		/// </summary>
		IQueryable<BeltaTor.Model.IUser> BeltaTor.Model.IIdentityModelReaderBase.Users
		{
			get
			{
				return _repo.Linq<BeltaTor.Model.IUser>();
			}
		}

		ICriteria BeltaTor.Model.IIdentityModelReaderBase.UserCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IUser>();
		}

		IReadOnlyList<BeltaTor.Model.IUser> BeltaTor.Model.IIdentityModelReaderBase.ListUsers()
		{
			// The list is materialised by _repo.List before wrapping, so it holds every user at
			// the time of the call.
			return new ReadOnlyCollection<BeltaTor.Model.IUser>(_repo.List<BeltaTor.Model.IUser>());
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyUsers()
		{
			return _repo.Any<BeltaTor.Model.IUser>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountUsers()
		{
			return _repo.Count<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.SingleUser()
		{
			return _repo.Single<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.SingleUser(Guid id)
		{
			// An unknown id yields a new unsaved user from _repo.New, not null; check with
			// SingleOrDefaultUser when absence matters.
			return _repo.SingleOrDefault<BeltaTor.Model.IUser>(id) ?? _repo.New<BeltaTor.Model.IUser>();
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultUser(Guid id)
		{
			// Null for an unknown id, which is the only user lookup here that reports absence
			// directly.
			return _repo.SingleOrDefault<BeltaTor.Model.IUser>(id);
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReaderBase.NewUser()
		{
			return _repo.New<BeltaTor.Model.IUser>();
		}

		/// <summary>
		/// Return a User without checking whether the User exists.
		/// </summary>
		/// <strong>Use with caution.</strong> The returned User may not exist when you perform database operations on it.
		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelReader.UserProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IUser>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IUser entity)
		{
			_repo.Create<BeltaTor.Model.IUser>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IUser entity)
		{
			_repo.Update<BeltaTor.Model.IUser>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IUser entity)
		{
			_repo.Delete<BeltaTor.Model.IUser>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteUserById(Guid id)
		{
			// Loads via Single then deletes without flushing; the row stays in the database until
			// a later flush.
			var entity = _repo.Single<BeltaTor.Model.IUser>(id);
			_repo.Delete<BeltaTor.Model.IUser>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IUser entity, Guid id)
		{
			// Creates the user under the given id instead of one chosen by _repo.
			_repo.Create<BeltaTor.Model.IUser>(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.CreateAndFlush<BeltaTor.Model.IUser>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUser entity, Guid id)
		{
			_repo.CreateAndFlush<BeltaTor.Model.IUser>(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.UpdateAndFlush<BeltaTor.Model.IUser>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IUser entity)
		{
			_repo.Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.SaveAndFlush(entity);
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelWriter.Merge(BeltaTor.Model.IUser entity)
		{
			// Callers should use the returned user, since this returns _repo.Merge's result rather
			// than the argument.
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IUser BeltaTor.Model.IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUser entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUser entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteUserByIdAndFlush(Guid id)
		{
			// Delete precedes Flush so the flush includes this user's removal.
			var entity = _repo.Single<BeltaTor.Model.IUser>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserTable()
		{
			// Zero-value lock level, identical to LockUserTable(default(TableLockLevel)).
			_repo.Lock<BeltaTor.Model.IUser>(default(TableLockLevel));
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IUser>(lockLevel);
		}

		#endregion

		#region IRole members
		/// <summary>
		/// Role members follow the same forwarding pattern; each read of Roles builds a new
		/// deferred query.
		/// </summary>
		IQueryable<BeltaTor.Model.IRole> BeltaTor.Model.IIdentityModelReaderBase.Roles
		{
			get
			{
				return _repo.Linq<BeltaTor.Model.IRole>();
			}
		}

		ICriteria BeltaTor.Model.IIdentityModelReaderBase.RoleCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IRole>();
		}

		IReadOnlyList<BeltaTor.Model.IRole> BeltaTor.Model.IIdentityModelReaderBase.ListRoles()
		{
			// Wraps the fetched role list read-only; the wrapper blocks changes to membership, not
			// changes to the roles themselves.
			return new ReadOnlyCollection<BeltaTor.Model.IRole>(_repo.List<BeltaTor.Model.IRole>());
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyRoles()
		{
			return _repo.Any<BeltaTor.Model.IRole>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountRoles()
		{
			return _repo.Count<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.SingleRole()
		{
			return _repo.Single<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.SingleRole(Guid id)
		{
			// Falls back to a new role from _repo.New when the id matches nothing, so the result
			// is never null from this path.
			return _repo.SingleOrDefault<BeltaTor.Model.IRole>(id) ?? _repo.New<BeltaTor.Model.IRole>();
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultRole(Guid id)
		{
			return _repo.SingleOrDefault<BeltaTor.Model.IRole>(id);
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReaderBase.NewRole()
		{
			return _repo.New<BeltaTor.Model.IRole>();
		}

		/// <summary>
		/// Return a Role without checking whether the Role exists.
		/// </summary>
		/// <strong>Use with caution.</strong> The returned Role may not exist when you perform database operations on it.
		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelReader.RoleProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IRole>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IRole entity)
		{
			_repo.Create<BeltaTor.Model.IRole>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IRole entity)
		{
			_repo.Update<BeltaTor.Model.IRole>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IRole entity)
		{
			_repo.Delete<BeltaTor.Model.IRole>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteRoleById(Guid id)
		{
			// No flush here; the role deletion stays pending until another call flushes _repo.
			var entity = _repo.Single<BeltaTor.Model.IRole>(id);
			_repo.Delete<BeltaTor.Model.IRole>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IRole entity, Guid id)
		{
			_repo.Create<BeltaTor.Model.IRole>(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.CreateAndFlush<BeltaTor.Model.IRole>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IRole entity, Guid id)
		{
			_repo.CreateAndFlush<BeltaTor.Model.IRole>(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.UpdateAndFlush<BeltaTor.Model.IRole>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IRole entity)
		{
			_repo.Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.SaveAndFlush(entity);
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelWriter.Merge(BeltaTor.Model.IRole entity)
		{
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IRole BeltaTor.Model.IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IRole entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IRole entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteRoleByIdAndFlush(Guid id)
		{
			// Single supplies the role, Delete queues it and Flush writes it; reordering Flush
			// before Delete would write nothing for this role.
			var entity = _repo.Single<BeltaTor.Model.IRole>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void BeltaTor.Model.IIdentityModelWriter.LockRoleTable()
		{
			// Uses the enum's zero value as the lock level.
			_repo.Lock<BeltaTor.Model.IRole>(default(TableLockLevel));
		}

		void BeltaTor.Model.IIdentityModelWriter.LockRoleTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IRole>(lockLevel);
		}

		#endregion

		#region IUserPolicy members
		IQueryable<BeltaTor.Model.IUserPolicy> BeltaTor.Model.IIdentityModelReaderBase.UserPolicies
		{
			get
			{
				// User policy queries come straight from _repo.Linq and are executed only when
				// enumerated.
				return _repo.Linq<BeltaTor.Model.IUserPolicy>();
			}
		}

		ICriteria BeltaTor.Model.IIdentityModelReaderBase.UserPolicyCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IUserPolicy>();
		}

		IReadOnlyList<BeltaTor.Model.IUserPolicy> BeltaTor.Model.IIdentityModelReaderBase.ListUserPolicies()
		{
			return new ReadOnlyCollection<BeltaTor.Model.IUserPolicy>(_repo.List<BeltaTor.Model.IUserPolicy>());
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyUserPolicies()
		{
			return _repo.Any<BeltaTor.Model.IUserPolicy>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountUserPolicies()
		{
			return _repo.Count<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.SingleUserPolicy()
		{
			return _repo.Single<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.SingleUserPolicy(Guid id)
		{
			// Missing id gives a fresh, unsaved user policy rather than null;
			// SingleOrDefaultUserPolicy is the null-returning variant.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserPolicy>(id) ?? _repo.New<BeltaTor.Model.IUserPolicy>();
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.SingleOrDefaultUserPolicy(Guid id)
		{
			return _repo.SingleOrDefault<BeltaTor.Model.IUserPolicy>(id);
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReaderBase.NewUserPolicy()
		{
			return _repo.New<BeltaTor.Model.IUserPolicy>();
		}

		/// <summary>
		/// Return a UserPolicy without checking whether the UserPolicy exists.
		/// </summary>
		/// <strong>Use with caution.</strong> The returned UserPolicy may not exist when you perform database operations on it.
		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelReader.UserPolicyProxy(Guid id)
		{
			return _repo.GetProxy<BeltaTor.Model.IUserPolicy>(id);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Create(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Create<BeltaTor.Model.IUserPolicy>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Update(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Update<BeltaTor.Model.IUserPolicy>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.Delete(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Delete<BeltaTor.Model.IUserPolicy>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriterBase.DeleteUserPolicyById(Guid id)
		{
			// Load-then-delete without a flush, matching the other base-interface by-id deletes.
			var entity = _repo.Single<BeltaTor.Model.IUserPolicy>(id);
			_repo.Delete<BeltaTor.Model.IUserPolicy>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Create(BeltaTor.Model.IUserPolicy entity, Guid id)
		{
			_repo.Create<BeltaTor.Model.IUserPolicy>(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.CreateAndFlush<BeltaTor.Model.IUserPolicy>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.CreateAndFlush(BeltaTor.Model.IUserPolicy entity, Guid id)
		{
			_repo.CreateAndFlush<BeltaTor.Model.IUserPolicy>(entity, id);
		}

		void BeltaTor.Model.IIdentityModelWriter.UpdateAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.UpdateAndFlush<BeltaTor.Model.IUserPolicy>(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.Save(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.Save(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.SaveAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.SaveAndFlush(entity);
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelWriter.Merge(BeltaTor.Model.IUserPolicy entity)
		{
			return _repo.Merge(entity);
		}

		BeltaTor.Model.IUserPolicy BeltaTor.Model.IIdentityModelWriter.MergeAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			return _repo.MergeAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteAndFlush(BeltaTor.Model.IUserPolicy entity)
		{
			_repo.DeleteAndFlush(entity);
		}

		void BeltaTor.Model.IIdentityModelWriter.DeleteUserPolicyByIdAndFlush(Guid id)
		{
			// Explicit Flush after Delete writes the policy removal before returning.
			var entity = _repo.Single<BeltaTor.Model.IUserPolicy>(id);
			_repo.Delete(entity);
			_repo.Flush();
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserPolicyTable()
		{
			// Default lock level is default(TableLockLevel), the zero value.
			_repo.Lock<BeltaTor.Model.IUserPolicy>(default(TableLockLevel));
		}

		void BeltaTor.Model.IIdentityModelWriter.LockUserPolicyTable(TableLockLevel lockLevel)
		{
			_repo.Lock<BeltaTor.Model.IUserPolicy>(lockLevel);
		}

		#endregion

		#region IUserOptions members
		IQueryable<BeltaTor.Model.IUserOptions> BeltaTor.Model.IIdentityModelReaderBase.UserOptions
		{
			get
			{
				// User options use the same forwarding pattern; this property returns a new
				// queryable on each access.
				return _repo.Linq<BeltaTor.Model.IUserOptions>();
			}
		}

		ICriteria BeltaTor.Model.IIdentityModelReaderBase.UserOptionsCriteriaQuery()
		{
			return _repo.Criteria<BeltaTor.Model.IUserOptions>();
		}

		IReadOnlyList<BeltaTor.Model.IUserOptions> BeltaTor.Model.IIdentityModelReaderBase.ListUserOptions()
		{
			// Read-only wrapper over the full user options list returned by _repo.
			return new ReadOnlyCollection<BeltaTor.Model.IUserOptions>(_repo.List<BeltaTor.Model.IUserOptions>());
		}

		bool BeltaTor.Model.IIdentityModelReaderBase.AnyUserOptions()
		{
			return _repo.Any<BeltaTor.Model.IUserOptions>();
		}

		long BeltaTor.Model.IIdentityModelReaderBase.CountUserOptions()
		{
			return _repo.Count<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelReaderBase.SingleUserOptions()
		{
			// Single with no id, so zero or multiple rows are handled however _repo.Single handles
			// them.
			return _repo.Single<BeltaTor.Model.IUserOptions>();
		}

		BeltaTor.Model.IUserOptions BeltaTor.Model.IIdentityModelReaderBase.SingleUserOptions(Guid id)
		{
			// Returns a new user options instance from _repo.New when the id is unknown, never
			// null.
			return _repo.SingleOrDefault<BeltaTor.Model.IUserOptions>(id) ?? _repo.New<BeltaTor.Model.IUserOptions>();
		}

		#endregion
	}
}
