using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using NHibernate;
using NHibernate.Criterion;
using Pleasant;
using MelveTec;
using MelveTec.Typed;

namespace BeltaTor.Model {
	/// <summary>
	/// Writer for the identity model, and also its reader: the reader interface members are
	/// satisfied by the same explicit forwards, so one instance serves both roles over a single
	/// session.
	/// </summary>
	internal sealed class
		IdentityModelWriter
	:
		TypedWriter,
		IIdentityModelWriter
	{
		/// <summary>
		/// The context is handed to the base writer unchanged; this class keeps no state of its
		/// own.
		/// </summary>
		public IdentityModelWriter(TypedWriterContext context) : base(context) { }

		#region IReaderBase Members

		/// <summary>
		/// Explicit implementations of the reader base members forward to the inherited members so
		/// that callers holding only the interface reach the same cache and session.
		/// </summary>
		IDictionary<object, object> IReaderBase.Cache {
			get {
				return this.Cache;
			}
		}

		/// <summary>
		/// Null when the writer was opened without an explicit isolation level.
		/// </summary>
		IsolationLevel? IReaderBase.TransactionIsolationLevel {
			get {
				return this.TransactionIsolationLevel;
			}
		}

		/// <summary>
		/// Each HqlQuery overload forwards to the inherited overload with the same parameter shape,
		/// so positional and named parameters stay on separate paths.
		/// </summary>
		IQuery IReaderBase.HqlQuery(string hqlQuery) {
			return this.HqlQuery(hqlQuery);
		}

		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params object[] parameters) {
			return this.HqlQuery(hqlQuery, mode, parameters);
		}

		IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters) {
			return this.HqlQuery(hqlQuery, mode, namedParameters);
		}

		#endregion

		#region IWriterBase Members

		/// <summary>
		/// Commit forwards to the inherited transaction handling; any pending changes are committed
		/// through the base writer.
		/// </summary>
		void IWriterBase.Commit() {
			this.Commit();
		}

		/// <summary>
		/// Returns the count reported by the inherited HQL delete.
		/// </summary>
		int IWriter.HqlDelete(string hqlQuery) {
			return this.HqlDelete(hqlQuery);
		}

		/// <summary>
		/// Flush writes pending changes without committing; FlushAndCommit below does both.
		/// </summary>
		void IWriter.Flush() {
			this.Flush();
		}

		void IWriter.FlushAndCommit() {
			this.FlushAndCommit();
		}

		#endregion

		#region IUser

		/// <summary>
		/// Gets a queryable instance for the entity IUser.
		/// </summary>
		/// <value>
		/// Returns an <see cref="System.Linq.IQueryable"/> instance for the current <see cref="ISession"/> object.
		/// </value>
		IQueryable<IUser> IIdentityModelReaderBase.Users {
			// A new queryable is produced on each access, bound to this writer's session.
			get {
				return this.Linq<IUser>();
			}
		}

		/// <summary>
		/// Creates a criteria query for the entity IUser.
		/// </summary>
		/// <returns>
		/// Returns the query criteria object for the given <see cref="ISession"/> object.
		/// </returns>
		ICriteria IIdentityModelReaderBase.UserCriteriaQuery() {
			return this.Criteria<IUser>();
		}

		/// <summary>
		/// Returns all instances of IUser.
		/// </summary>
		/// <returns>
		/// Returns all instances of IUser that are stored for the current HQL query.
		/// </returns>
		IReadOnlyList<IUser> IIdentityModelReaderBase.ListUsers() {
			return this.List<IUser>();
		}

		/// <summary>
		/// Gets a value indicating whether any instance of IUser exists.
		/// </summary>
		/// <returns>
		/// Returns <c>true</c> if any instance of IUser exists; otherwise, <c>false</c>.
		/// </returns>
		bool IIdentityModelReaderBase.AnyUsers() {
			return this.Any<IUser>();
		}

		/// <summary>
		/// Gets the number of instances of IUser.
		/// </summary>
		/// <returns>
		/// Returns the number of IUser instances.
		/// </returns>
		long IIdentityModelReaderBase.CountUsers() {
			return this.Count<IUser>();
		}

		/// <summary>
		/// Gets the single instance of IUser.
		/// </summary>
		/// <returns>
		/// Returns the single instance that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUser IIdentityModelReaderBase.SingleUser() {
			// Takes no ID, so the result depends on the base class's current query state rather
			// than on a key.
			return this.Single<IUser>();
		}

		/// <summary>
		/// Gets one instance of IUser by its ID.
		/// </summary>
		/// <param name="id">The ID of the entity instance.</param>
		/// <returns>
		/// Returns the instance of IUser, or <c>null</c>, if no entity was found with the given ID.
		/// </returns>
		IUser IIdentityModelReaderBase.SingleUser(Guid id) {
			// Single by ID and SingleOrDefault by ID call different base members; their behaviour
			// for a missing ID is set there, not here.
			return this.Single<IUser>(id);
		}

		/// <summary>
		/// Gets the instance of IUser.
		/// </summary>
		/// <returns>
		/// Returns the single instance of IUser that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUser IIdentityModelReaderBase.SingleOrDefaultUser(Guid id) {
			return this.SingleOrDefault<IUser>(id);
		}

		/// <summary>
		/// Creates a new instance of IUser.
		/// </summary>
		/// <returns>
		/// Returns a new instance of IUser (for insert).
		/// </returns>
		IUser IIdentityModelReaderBase.NewUser() {
			return this.New<IUser>();
		}

		/// <summary>
		/// Gets an proxy instance of IUser.
		/// </summary>
		/// <param name="id">The ID of the entity instance (proxy) to load.</param>
		/// <returns>
		/// Returns an instance of IUser.
		/// </returns>
		IUser IIdentityModelReader.UserProxy(Guid id) {
			// A proxy may be returned without reading the row, so a missing ID can surface only
			// when the proxy is first used.
			return this.GetProxy<IUser>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUser.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUser instance.
		/// </remarks>
		/// <param name="entity">The IUser instance to insert.</param>
		void IIdentityModelWriterBase.Create(IUser entity) {
			this.Create(entity);
		}

		/// <summary>
		/// Updates an entity of type IUser.
		/// </summary>
		/// <param name="entity">The IUser instance to update.</param>
		void IIdentityModelWriterBase.Update(IUser entity) {
			this.Update(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUser.
		/// </summary>
		/// <param name="entity">The instance of type IUser to delete.</param>
		void IIdentityModelWriterBase.Delete(IUser entity) {
			this.Delete(entity);
		}

		/// <summary>
		/// Deletes an instance of IUser by the ID of the instance.
		/// </summary>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriterBase.DeleteUserById(Guid id) {
			this.DeleteById<IUser>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUser.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUser instance.
		/// </remarks>
		/// <param name="entity">The IUser instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.Create(IUser entity, Guid id) {
			// The overloads taking an ID pass the caller's Guid as the new key instead of letting
			// one be generated.
			this.Create(entity, id);
		}

		/// <summary>
		/// Inserts a new entity of type IUser.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUser instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUser instance to insert.</param>
		void IIdentityModelWriter.CreateAndFlush(IUser entity) {
			this.CreateAndFlush(entity);
		}

		/// <summary>
		/// Inserts a new entity of type IUser.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUser instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUser instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.CreateAndFlush(IUser entity, Guid id) {
			this.CreateAndFlush(entity, id);
		}

		/// <summary>
		/// Updates an entity of type IUser.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating the instance of IUser.
		/// </remarks>
		/// <param name="entity">The IUser instance to update.</param>
		void IIdentityModelWriter.UpdateAndFlush(IUser entity) {
			this.UpdateAndFlush(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUser.
		/// </summary>
		/// <param name="entity">The IUser instance to save.</param>
		void IIdentityModelWriter.Save(IUser entity) {
			// Save may either insert or update, depending on how the base class classifies the
			// entity.
			this.Save(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUser.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating or inserting the instance of IUser.
		/// </remarks>
		/// <param name="entity">The instance of IUser to save.</param>
		void IIdentityModelWriter.SaveAndFlush(IUser entity) {
			this.SaveAndFlush(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession.
		/// </summary>
		/// <param name="entity">The IUser instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUser IIdentityModelWriter.Merge(IUser entity) {
			// Callers must continue with the returned instance; the argument is not the one
			// attached to the session.
			return this.Merge(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession and flushes the ISession.
		/// </summary>
		/// <param name="entity">The IUser instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUser IIdentityModelWriter.MergeAndFlush(IUser entity) {
			return this.MergeAndFlush(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUser.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="entity">The instance of type IUser to delete.</param>
		void IIdentityModelWriter.DeleteAndFlush(IUser entity) {
			this.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Deletes an instance of IUser by the ID of the instance.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriter.DeleteUserByIdAndFlush(Guid id) {
			// Deletes by key and flushes immediately, so failures show here rather than at commit.
			this.DeleteByIdAndFlush<IUser>(id);
		}

		/// <summary>
		/// Locks the table for IUser entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUser is locked at database level.
		/// </remarks>
		void IIdentityModelWriter.LockUserTable() {
			// Table locks are taken through the base writer; the parameterless form uses its
			// default lock level.
			this.Lock<IUser>();
		}

		/// <summary>
		/// Locks the table for IUser entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUser is locked with the given lock mode at database level.
		/// </remarks>
		/// <param name="lockLevel">The database lock level for the table.</param>
		void IIdentityModelWriter.LockUserTable(TableLockLevel lockLevel) {
			this.Lock<IUser>(lockLevel);
		}

		#endregion

		#region IRole

		/// <summary>
		/// Gets a queryable instance for the entity IRole.
		/// </summary>
		/// <value>
		/// Returns an <see cref="System.Linq.IQueryable"/> instance for the current <see cref="ISession"/> object.
		/// </value>
		IQueryable<IRole> IIdentityModelReaderBase.Roles {
			get {
				return this.Linq<IRole>();
			}
		}

		/// <summary>
		/// Creates a criteria query for the entity IRole.
		/// </summary>
		/// <returns>
		/// Returns the query criteria object for the given <see cref="ISession"/> object.
		/// </returns>
		ICriteria IIdentityModelReaderBase.RoleCriteriaQuery() {
			return this.Criteria<IRole>();
		}

		/// <summary>
		/// Returns all instances of IRole.
		/// </summary>
		/// <returns>
		/// Returns all instances of IRole that are stored for the current HQL query.
		/// </returns>
		IReadOnlyList<IRole> IIdentityModelReaderBase.ListRoles() {
			return this.List<IRole>();
		}

		/// <summary>
		/// Gets a value indicating whether any instance of IRole exists.
		/// </summary>
		/// <returns>
		/// Returns <c>true</c> if any instance of IRole exists; otherwise, <c>false</c>.
		/// </returns>
		bool IIdentityModelReaderBase.AnyRoles() {
			return this.Any<IRole>();
		}

		/// <summary>
		/// Gets the number of instances of IRole.
		/// </summary>
		/// <returns>
		/// Returns the number of IRole instances.
		/// </returns>
		long IIdentityModelReaderBase.CountRoles() {
			return this.Count<IRole>();
		}

		/// <summary>
		/// Gets the single instance of IRole.
		/// </summary>
		/// <returns>
		/// Returns the single instance that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IRole IIdentityModelReaderBase.SingleRole() {
			return this.Single<IRole>();
		}

		/// <summary>
		/// Gets one instance of IRole by its ID.
		/// </summary>
		/// <param name="id">The ID of the entity instance.</param>
		/// <returns>
		/// Returns the instance of IRole, or <c>null</c>, if no entity was found with the given ID.
		/// </returns>
		IRole IIdentityModelReaderBase.SingleRole(Guid id) {
			return this.Single<IRole>(id);
		}

		/// <summary>
		/// Gets the instance of IRole.
		/// </summary>
		/// <returns>
		/// Returns the single instance of IRole that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IRole IIdentityModelReaderBase.SingleOrDefaultRole(Guid id) {
			return this.SingleOrDefault<IRole>(id);
		}

		/// <summary>
		/// Creates a new instance of IRole.
		/// </summary>
		/// <returns>
		/// Returns a new instance of IRole (for insert).
		/// </returns>
		IRole IIdentityModelReaderBase.NewRole() {
			return this.New<IRole>();
		}

		/// <summary>
		/// Gets an proxy instance of IRole.
		/// </summary>
		/// <param name="id">The ID of the entity instance (proxy) to load.</param>
		/// <returns>
		/// Returns an instance of IRole.
		/// </returns>
		IRole IIdentityModelReader.RoleProxy(Guid id) {
			return this.GetProxy<IRole>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IRole.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IRole instance.
		/// </remarks>
		/// <param name="entity">The IRole instance to insert.</param>
		void IIdentityModelWriterBase.Create(IRole entity) {
			this.Create(entity);
		}

		/// <summary>
		/// Updates an entity of type IRole.
		/// </summary>
		/// <param name="entity">The IRole instance to update.</param>
		void IIdentityModelWriterBase.Update(IRole entity) {
			this.Update(entity);
		}

		/// <summary>
		/// Deletes the given instance of IRole.
		/// </summary>
		/// <param name="entity">The instance of type IRole to delete.</param>
		void IIdentityModelWriterBase.Delete(IRole entity) {
			this.Delete(entity);
		}

		/// <summary>
		/// Deletes an instance of IRole by the ID of the instance.
		/// </summary>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriterBase.DeleteRoleById(Guid id) {
			this.DeleteById<IRole>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IRole.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IRole instance.
		/// </remarks>
		/// <param name="entity">The IRole instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.Create(IRole entity, Guid id) {
			this.Create(entity, id);
		}

		/// <summary>
		/// Inserts a new entity of type IRole.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IRole instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IRole instance to insert.</param>
		void IIdentityModelWriter.CreateAndFlush(IRole entity) {
			this.CreateAndFlush(entity);
		}

		/// <summary>
		/// Inserts a new entity of type IRole.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IRole instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IRole instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.CreateAndFlush(IRole entity, Guid id) {
			this.CreateAndFlush(entity, id);
		}

		/// <summary>
		/// Updates an entity of type IRole.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating the instance of IRole.
		/// </remarks>
		/// <param name="entity">The IRole instance to update.</param>
		void IIdentityModelWriter.UpdateAndFlush(IRole entity) {
			this.UpdateAndFlush(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IRole.
		/// </summary>
		/// <param name="entity">The IRole instance to save.</param>
		void IIdentityModelWriter.Save(IRole entity) {
			this.Save(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IRole.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating or inserting the instance of IRole.
		/// </remarks>
		/// <param name="entity">The instance of IRole to save.</param>
		void IIdentityModelWriter.SaveAndFlush(IRole entity) {
			this.SaveAndFlush(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession.
		/// </summary>
		/// <param name="entity">The IRole instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IRole IIdentityModelWriter.Merge(IRole entity) {
			return this.Merge(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession and flushes the ISession.
		/// </summary>
		/// <param name="entity">The IRole instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IRole IIdentityModelWriter.MergeAndFlush(IRole entity) {
			return this.MergeAndFlush(entity);
		}

		/// <summary>
		/// Deletes the given instance of IRole.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="entity">The instance of type IRole to delete.</param>
		void IIdentityModelWriter.DeleteAndFlush(IRole entity) {
			this.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Deletes an instance of IRole by the ID of the instance.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriter.DeleteRoleByIdAndFlush(Guid id) {
			this.DeleteByIdAndFlush<IRole>(id);
		}

		/// <summary>
		/// Locks the table for IRole entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IRole is locked at database level.
		/// </remarks>
		void IIdentityModelWriter.LockRoleTable() {
			this.Lock<IRole>();
		}

		/// <summary>
		/// Locks the table for IRole entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IRole is locked with the given lock mode at database level.
		/// </remarks>
		/// <param name="lockLevel">The database lock level for the table.</param>
		void IIdentityModelWriter.LockRoleTable(TableLockLevel lockLevel) {
			this.Lock<IRole>(lockLevel);
		}

		#endregion

		#region IUserPolicy

		/// <summary>
		/// Gets a queryable instance for the entity IUserPolicy.
		/// </summary>
		/// <value>
		/// Returns an <see cref="System.Linq.IQueryable"/> instance for the current <see cref="ISession"/> object.
		/// </value>
		IQueryable<IUserPolicy> IIdentityModelReaderBase.UserPolicies {
			get {
				return this.Linq<IUserPolicy>();
			}
		}

		/// <summary>
		/// Creates a criteria query for the entity IUserPolicy.
		/// </summary>
		/// <returns>
		/// Returns the query criteria object for the given <see cref="ISession"/> object.
		/// </returns>
		ICriteria IIdentityModelReaderBase.UserPolicyCriteriaQuery() {
			return this.Criteria<IUserPolicy>();
		}

		/// <summary>
		/// Returns all instances of IUserPolicy.
		/// </summary>
		/// <returns>
		/// Returns all instances of IUserPolicy that are stored for the current HQL query.
		/// </returns>
		IReadOnlyList<IUserPolicy> IIdentityModelReaderBase.ListUserPolicies() {
			return this.List<IUserPolicy>();
		}

		/// <summary>
		/// Gets a value indicating whether any instance of IUserPolicy exists.
		/// </summary>
		/// <returns>
		/// Returns <c>true</c> if any instance of IUserPolicy exists; otherwise, <c>false</c>.
		/// </returns>
		bool IIdentityModelReaderBase.AnyUserPolicies() {
			return this.Any<IUserPolicy>();
		}

		/// <summary>
		/// Gets the number of instances of IUserPolicy.
		/// </summary>
		/// <returns>
		/// Returns the number of IUserPolicy instances.
		/// </returns>
		long IIdentityModelReaderBase.CountUserPolicies() {
			return this.Count<IUserPolicy>();
		}

		/// <summary>
		/// Gets the single instance of IUserPolicy.
		/// </summary>
		/// <returns>
		/// Returns the single instance that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUserPolicy IIdentityModelReaderBase.SingleUserPolicy() {
			return this.Single<IUserPolicy>();
		}

		/// <summary>
		/// Gets one instance of IUserPolicy by its ID.
		/// </summary>
		/// <param name="id">The ID of the entity instance.</param>
		/// <returns>
		/// Returns the instance of IUserPolicy, or <c>null</c>, if no entity was found with the given ID.
		/// </returns>
		IUserPolicy IIdentityModelReaderBase.SingleUserPolicy(Guid id) {
			return this.Single<IUserPolicy>(id);
		}

		/// <summary>
		/// Gets the instance of IUserPolicy.
		/// </summary>
		/// <returns>
		/// Returns the single instance of IUserPolicy that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUserPolicy IIdentityModelReaderBase.SingleOrDefaultUserPolicy(Guid id) {
			return this.SingleOrDefault<IUserPolicy>(id);
		}

		/// <summary>
		/// Creates a new instance of IUserPolicy.
		/// </summary>
		/// <returns>
		/// Returns a new instance of IUserPolicy (for insert).
		/// </returns>
		IUserPolicy IIdentityModelReaderBase.NewUserPolicy() {
			return this.New<IUserPolicy>();
		}

		/// <summary>
		/// Gets an proxy instance of IUserPolicy.
		/// </summary>
		/// <param name="id">The ID of the entity instance (proxy) to load.</param>
		/// <returns>
		/// Returns an instance of IUserPolicy.
		/// </returns>
		IUserPolicy IIdentityModelReader.UserPolicyProxy(Guid id) {
			return this.GetProxy<IUserPolicy>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserPolicy.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserPolicy instance.
		/// </remarks>
		/// <param name="entity">The IUserPolicy instance to insert.</param>
		void IIdentityModelWriterBase.Create(IUserPolicy entity) {
			this.Create(entity);
		}

		/// <summary>
		/// Updates an entity of type IUserPolicy.
		/// </summary>
		/// <param name="entity">The IUserPolicy instance to update.</param>
		void IIdentityModelWriterBase.Update(IUserPolicy entity) {
			this.Update(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUserPolicy.
		/// </summary>
		/// <param name="entity">The instance of type IUserPolicy to delete.</param>
		void IIdentityModelWriterBase.Delete(IUserPolicy entity) {
			this.Delete(entity);
		}

		/// <summary>
		/// Deletes an instance of IUserPolicy by the ID of the instance.
		/// </summary>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriterBase.DeleteUserPolicyById(Guid id) {
			this.DeleteById<IUserPolicy>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserPolicy.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserPolicy instance.
		/// </remarks>
		/// <param name="entity">The IUserPolicy instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.Create(IUserPolicy entity, Guid id) {
			this.Create(entity, id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserPolicy.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserPolicy instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUserPolicy instance to insert.</param>
		void IIdentityModelWriter.CreateAndFlush(IUserPolicy entity) {
			this.CreateAndFlush(entity);
		}

		/// <summary>
		/// Inserts a new entity of type IUserPolicy.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserPolicy instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUserPolicy instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.CreateAndFlush(IUserPolicy entity, Guid id) {
			this.CreateAndFlush(entity, id);
		}

		/// <summary>
		/// Updates an entity of type IUserPolicy.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating the instance of IUserPolicy.
		/// </remarks>
		/// <param name="entity">The IUserPolicy instance to update.</param>
		void IIdentityModelWriter.UpdateAndFlush(IUserPolicy entity) {
			this.UpdateAndFlush(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUserPolicy.
		/// </summary>
		/// <param name="entity">The IUserPolicy instance to save.</param>
		void IIdentityModelWriter.Save(IUserPolicy entity) {
			this.Save(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUserPolicy.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating or inserting the instance of IUserPolicy.
		/// </remarks>
		/// <param name="entity">The instance of IUserPolicy to save.</param>
		void IIdentityModelWriter.SaveAndFlush(IUserPolicy entity) {
			this.SaveAndFlush(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession.
		/// </summary>
		/// <param name="entity">The IUserPolicy instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUserPolicy IIdentityModelWriter.Merge(IUserPolicy entity) {
			return this.Merge(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession and flushes the ISession.
		/// </summary>
		/// <param name="entity">The IUserPolicy instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUserPolicy IIdentityModelWriter.MergeAndFlush(IUserPolicy entity) {
			return this.MergeAndFlush(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUserPolicy.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="entity">The instance of type IUserPolicy to delete.</param>
		void IIdentityModelWriter.DeleteAndFlush(IUserPolicy entity) {
			this.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Deletes an instance of IUserPolicy by the ID of the instance.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriter.DeleteUserPolicyByIdAndFlush(Guid id) {
			this.DeleteByIdAndFlush<IUserPolicy>(id);
		}

		/// <summary>
		/// Locks the table for IUserPolicy entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUserPolicy is locked at database level.
		/// </remarks>
		void IIdentityModelWriter.LockUserPolicyTable() {
			this.Lock<IUserPolicy>();
		}

		/// <summary>
		/// Locks the table for IUserPolicy entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUserPolicy is locked with the given lock mode at database level.
		/// </remarks>
		/// <param name="lockLevel">The database lock level for the table.</param>
		void IIdentityModelWriter.LockUserPolicyTable(TableLockLevel lockLevel) {
			this.Lock<IUserPolicy>(lockLevel);
		}

		#endregion

		#region IUserOptions

		/// <summary>
		/// Gets a queryable instance for the entity IUserOptions.
		/// </summary>
		/// <value>
		/// Returns an <see cref="System.Linq.IQueryable"/> instance for the current <see cref="ISession"/> object.
		/// </value>
		IQueryable<IUserOptions> IIdentityModelReaderBase.UserOptions {
			get {
				return this.Linq<IUserOptions>();
			}
		}

		/// <summary>
		/// Creates a criteria query for the entity IUserOptions.
		/// </summary>
		/// <returns>
		/// Returns the query criteria object for the given <see cref="ISession"/> object.
		/// </returns>
		ICriteria IIdentityModelReaderBase.UserOptionsCriteriaQuery() {
			return this.Criteria<IUserOptions>();
		}

		/// <summary>
		/// Returns all instances of IUserOptions.
		/// </summary>
		/// <returns>
		/// Returns all instances of IUserOptions that are stored for the current HQL query.
		/// </returns>
		IReadOnlyList<IUserOptions> IIdentityModelReaderBase.ListUserOptions() {
			return this.List<IUserOptions>();
		}

		/// <summary>
		/// Gets a value indicating whether any instance of IUserOptions exists.
		/// </summary>
		/// <returns>
		/// Returns <c>true</c> if any instance of IUserOptions exists; otherwise, <c>false</c>.
		/// </returns>
		bool IIdentityModelReaderBase.AnyUserOptions() {
			return this.Any<IUserOptions>();
		}

		/// <summary>
		/// Gets the number of instances of IUserOptions.
		/// </summary>
		/// <returns>
		/// Returns the number of IUserOptions instances.
		/// </returns>
		long IIdentityModelReaderBase.CountUserOptions() {
			return this.Count<IUserOptions>();
		}

		/// <summary>
		/// Gets the single instance of IUserOptions.
		/// </summary>
		/// <returns>
		/// Returns the single instance that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUserOptions IIdentityModelReaderBase.SingleUserOptions() {
			return this.Single<IUserOptions>();
		}

		/// <summary>
		/// Gets one instance of IUserOptions by its ID.
		/// </summary>
		/// <param name="id">The ID of the entity instance.</param>
		/// <returns>
		/// Returns the instance of IUserOptions, or <c>null</c>, if no entity was found with the given ID.
		/// </returns>
		IUserOptions IIdentityModelReaderBase.SingleUserOptions(Guid id) {
			return this.Single<IUserOptions>(id);
		}

		/// <summary>
		/// Gets the instance of IUserOptions.
		/// </summary>
		/// <returns>
		/// Returns the single instance of IUserOptions that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUserOptions IIdentityModelReaderBase.SingleOrDefaultUserOptions(Guid id) {
			return this.SingleOrDefault<IUserOptions>(id);
		}

		/// <summary>
		/// Creates a new instance of IUserOptions.
		/// </summary>
		/// <returns>
		/// Returns a new instance of IUserOptions (for insert).
		/// </returns>
		IUserOptions IIdentityModelReaderBase.NewUserOptions() {
			return this.New<IUserOptions>();
		}

		/// <summary>
		/// Gets an proxy instance of IUserOptions.
		/// </summary>
		/// <param name="id">The ID of the entity instance (proxy) to load.</param>
		/// <returns>
		/// Returns an instance of IUserOptions.
		/// </returns>
		IUserOptions IIdentityModelReader.UserOptionsProxy(Guid id) {
			return this.GetProxy<IUserOptions>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserOptions.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserOptions instance.
		/// </remarks>
		/// <param name="entity">The IUserOptions instance to insert.</param>
		void IIdentityModelWriterBase.Create(IUserOptions entity) {
			this.Create(entity);
		}

		/// <summary>
		/// Updates an entity of type IUserOptions.
		/// </summary>
		/// <param name="entity">The IUserOptions instance to update.</param>
		void IIdentityModelWriterBase.Update(IUserOptions entity) {
			this.Update(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUserOptions.
		/// </summary>
		/// <param name="entity">The instance of type IUserOptions to delete.</param>
		void IIdentityModelWriterBase.Delete(IUserOptions entity) {
			this.Delete(entity);
		}

		/// <summary>
		/// Deletes an instance of IUserOptions by the ID of the instance.
		/// </summary>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriterBase.DeleteUserOptionsById(Guid id) {
			this.DeleteById<IUserOptions>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserOptions.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserOptions instance.
		/// </remarks>
		/// <param name="entity">The IUserOptions instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.Create(IUserOptions entity, Guid id) {
			this.Create(entity, id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserOptions.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserOptions instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUserOptions instance to insert.</param>
		void IIdentityModelWriter.CreateAndFlush(IUserOptions entity) {
			this.CreateAndFlush(entity);
		}

		/// <summary>
		/// Inserts a new entity of type IUserOptions.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserOptions instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUserOptions instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.CreateAndFlush(IUserOptions entity, Guid id) {
			this.CreateAndFlush(entity, id);
		}

		/// <summary>
		/// Updates an entity of type IUserOptions.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating the instance of IUserOptions.
		/// </remarks>
		/// <param name="entity">The IUserOptions instance to update.</param>
		void IIdentityModelWriter.UpdateAndFlush(IUserOptions entity) {
			this.UpdateAndFlush(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUserOptions.
		/// </summary>
		/// <param name="entity">The IUserOptions instance to save.</param>
		void IIdentityModelWriter.Save(IUserOptions entity) {
			this.Save(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUserOptions.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating or inserting the instance of IUserOptions.
		/// </remarks>
		/// <param name="entity">The instance of IUserOptions to save.</param>
		void IIdentityModelWriter.SaveAndFlush(IUserOptions entity) {
			this.SaveAndFlush(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession.
		/// </summary>
		/// <param name="entity">The IUserOptions instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUserOptions IIdentityModelWriter.Merge(IUserOptions entity) {
			return this.Merge(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession and flushes the ISession.
		/// </summary>
		/// <param name="entity">The IUserOptions instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUserOptions IIdentityModelWriter.MergeAndFlush(IUserOptions entity) {
			return this.MergeAndFlush(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUserOptions.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="entity">The instance of type IUserOptions to delete.</param>
		void IIdentityModelWriter.DeleteAndFlush(IUserOptions entity) {
			this.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Deletes an instance of IUserOptions by the ID of the instance.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriter.DeleteUserOptionsByIdAndFlush(Guid id) {
			this.DeleteByIdAndFlush<IUserOptions>(id);
		}

		/// <summary>
		/// Locks the table for IUserOptions entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUserOptions is locked at database level.
		/// </remarks>
		void IIdentityModelWriter.LockUserOptionsTable() {
			this.Lock<IUserOptions>();
		}

		/// <summary>
		/// Locks the table for IUserOptions entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUserOptions is locked with the given lock mode at database level.
		/// </remarks>
		/// <param name="lockLevel">The database lock level for the table.</param>
		void IIdentityModelWriter.LockUserOptionsTable(TableLockLevel lockLevel) {
			this.Lock<IUserOptions>(lockLevel);
		}

		#endregion

		#region IUserDirectory

		/// <summary>
		/// Gets a queryable instance for the entity IUserDirectory.
		/// </summary>
		/// <value>
		/// Returns an <see cref="System.Linq.IQueryable"/> instance for the current <see cref="ISession"/> object.
		/// </value>
		IQueryable<IUserDirectory> IIdentityModelReaderBase.UserDirectories {
			get {
				return this.Linq<IUserDirectory>();
			}
		}

		/// <summary>
		/// Creates a criteria query for the entity IUserDirectory.
		/// </summary>
		/// <returns>
		/// Returns the query criteria object for the given <see cref="ISession"/> object.
		/// </returns>
		ICriteria IIdentityModelReaderBase.UserDirectoryCriteriaQuery() {
			return this.Criteria<IUserDirectory>();
		}

		/// <summary>
		/// Returns all instances of IUserDirectory.
		/// </summary>
		/// <returns>
		/// Returns all instances of IUserDirectory that are stored for the current HQL query.
		/// </returns>
		IReadOnlyList<IUserDirectory> IIdentityModelReaderBase.ListUserDirectories() {
			return this.List<IUserDirectory>();
		}

		/// <summary>
		/// Gets a value indicating whether any instance of IUserDirectory exists.
		/// </summary>
		/// <returns>
		/// Returns <c>true</c> if any instance of IUserDirectory exists; otherwise, <c>false</c>.
		/// </returns>
		bool IIdentityModelReaderBase.AnyUserDirectories() {
			return this.Any<IUserDirectory>();
		}

		/// <summary>
		/// Gets the number of instances of IUserDirectory.
		/// </summary>
		/// <returns>
		/// Returns the number of IUserDirectory instances.
		/// </returns>
		long IIdentityModelReaderBase.CountUserDirectories() {
			return this.Count<IUserDirectory>();
		}

		/// <summary>
		/// Gets the single instance of IUserDirectory.
		/// </summary>
		/// <returns>
		/// Returns the single instance that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUserDirectory IIdentityModelReaderBase.SingleUserDirectory() {
			return this.Single<IUserDirectory>();
		}

		/// <summary>
		/// Gets one instance of IUserDirectory by its ID.
		/// </summary>
		/// <param name="id">The ID of the entity instance.</param>
		/// <returns>
		/// Returns the instance of IUserDirectory, or <c>null</c>, if no entity was found with the given ID.
		/// </returns>
		IUserDirectory IIdentityModelReaderBase.SingleUserDirectory(Guid id) {
			return this.Single<IUserDirectory>(id);
		}

		/// <summary>
		/// Gets the instance of IUserDirectory.
		/// </summary>
		/// <returns>
		/// Returns the single instance of IUserDirectory that is stored in the database for the current HQL query, or <c>null</c> if no entity was found.
		/// </returns>
		/// <exception cref="InvalidOperationException">The query returns more than one result.</exception>
		IUserDirectory IIdentityModelReaderBase.SingleOrDefaultUserDirectory(Guid id) {
			return this.SingleOrDefault<IUserDirectory>(id);
		}

		/// <summary>
		/// Creates a new instance of IUserDirectory.
		/// </summary>
		/// <returns>
		/// Returns a new instance of IUserDirectory (for insert).
		/// </returns>
		IUserDirectory IIdentityModelReaderBase.NewUserDirectory() {
			return this.New<IUserDirectory>();
		}

		/// <summary>
		/// Gets an proxy instance of IUserDirectory.
		/// </summary>
		/// <param name="id">The ID of the entity instance (proxy) to load.</param>
		/// <returns>
		/// Returns an instance of IUserDirectory.
		/// </returns>
		IUserDirectory IIdentityModelReader.UserDirectoryProxy(Guid id) {
			return this.GetProxy<IUserDirectory>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserDirectory.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserDirectory instance.
		/// </remarks>
		/// <param name="entity">The IUserDirectory instance to insert.</param>
		void IIdentityModelWriterBase.Create(IUserDirectory entity) {
			this.Create(entity);
		}

		/// <summary>
		/// Updates an entity of type IUserDirectory.
		/// </summary>
		/// <param name="entity">The IUserDirectory instance to update.</param>
		void IIdentityModelWriterBase.Update(IUserDirectory entity) {
			this.Update(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUserDirectory.
		/// </summary>
		/// <param name="entity">The instance of type IUserDirectory to delete.</param>
		void IIdentityModelWriterBase.Delete(IUserDirectory entity) {
			this.Delete(entity);
		}

		/// <summary>
		/// Deletes an instance of IUserDirectory by the ID of the instance.
		/// </summary>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriterBase.DeleteUserDirectoryById(Guid id) {
			this.DeleteById<IUserDirectory>(id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserDirectory.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserDirectory instance.
		/// </remarks>
		/// <param name="entity">The IUserDirectory instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.Create(IUserDirectory entity, Guid id) {
			this.Create(entity, id);
		}

		/// <summary>
		/// Inserts a new entity of type IUserDirectory.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserDirectory instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUserDirectory instance to insert.</param>
		void IIdentityModelWriter.CreateAndFlush(IUserDirectory entity) {
			this.CreateAndFlush(entity);
		}

		/// <summary>
		/// Inserts a new entity of type IUserDirectory.
		/// </summary>
		/// <remarks>
		/// Ensures validation of the given IUserDirectory instance and flushes the ISession.
		/// </remarks>
		/// <param name="entity">The IUserDirectory instance to insert.</param>
		/// <param name="id">The ID the new entity should have.</param>
		void IIdentityModelWriter.CreateAndFlush(IUserDirectory entity, Guid id) {
			this.CreateAndFlush(entity, id);
		}

		/// <summary>
		/// Updates an entity of type IUserDirectory.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating the instance of IUserDirectory.
		/// </remarks>
		/// <param name="entity">The IUserDirectory instance to update.</param>
		void IIdentityModelWriter.UpdateAndFlush(IUserDirectory entity) {
			this.UpdateAndFlush(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUserDirectory.
		/// </summary>
		/// <param name="entity">The IUserDirectory instance to save.</param>
		void IIdentityModelWriter.Save(IUserDirectory entity) {
			this.Save(entity);
		}

		/// <summary>
		/// Updates or inserts an instance of IUserDirectory.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after updating or inserting the instance of IUserDirectory.
		/// </remarks>
		/// <param name="entity">The instance of IUserDirectory to save.</param>
		void IIdentityModelWriter.SaveAndFlush(IUserDirectory entity) {
			this.SaveAndFlush(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession.
		/// </summary>
		/// <param name="entity">The IUserDirectory instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUserDirectory IIdentityModelWriter.Merge(IUserDirectory entity) {
			return this.Merge(entity);
		}

		/// <summary>
		/// Merges the state of the given entity into the current ISession and flushes the ISession.
		/// </summary>
		/// <param name="entity">The IUserDirectory instance to merge.</param>
		/// <returns>
		/// Returns the instance with the same ID which currently resides in the ISession.
		/// </returns>
		IUserDirectory IIdentityModelWriter.MergeAndFlush(IUserDirectory entity) {
			return this.MergeAndFlush(entity);
		}

		/// <summary>
		/// Deletes the given instance of IUserDirectory.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="entity">The instance of type IUserDirectory to delete.</param>
		void IIdentityModelWriter.DeleteAndFlush(IUserDirectory entity) {
			this.DeleteAndFlush(entity);
		}

		/// <summary>
		/// Deletes an instance of IUserDirectory by the ID of the instance.
		/// </summary>
		/// <remarks>
		/// The ISession is flushed after deleting the instance.
		/// </remarks>
		/// <param name="id">The ID of the entity to delete.</param>
		void IIdentityModelWriter.DeleteUserDirectoryByIdAndFlush(Guid id) {
			this.DeleteByIdAndFlush<IUserDirectory>(id);
		}

		/// <summary>
		/// Locks the table for IUserDirectory entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUserDirectory is locked at database level.
		/// </remarks>
		void IIdentityModelWriter.LockUserDirectoryTable() {
			this.Lock<IUserDirectory>();
		}

		/// <summary>
		/// Locks the table for IUserDirectory entity mappings.
		/// </summary>
		/// <remarks>
		/// The table for IUserDirectory is locked with the given lock mode at database level.
		/// </remarks>
		/// <param name="lockLevel">The database lock level for the table.</param>
		void IIdentityModelWriter.LockUserDirectoryTable(TableLockLevel lockLevel) {
			this.Lock<IUserDirectory>(lockLevel);
		}

		#endregion
	}
}
