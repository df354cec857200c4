/*
 * Exposes the identity model's five entity sets (users, roles, user policies, user options and
 * user directories) by forwarding each reader and writer call to the generic TypedStatelessWriter
 * base, passing the entity interface as the type argument. Every member is an explicit interface
 * implementation, so callers reach it only through an interface type, never through the class
 * itself. The class keeps no state of its own: cache, isolation level, queries and commit all come
 * from the base, which is set up from the context given to the constructor. Create, Update and
 * Delete are overloaded by entity type.
 */
namespace BeltaTor.Model {
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Collections.Generic;
    using System.Data;
    using NHibernate;
    using NHibernate.Criterion;
    using MelveTec;
    using MelveTec.Typed;



    internal sealed class IdentityModelStatelessWriter: TypedStatelessWriter, IIdentityModelStatelessWriter{
        /// <summary>
        /// Constructor accepting a context
        /// </summary>
        /// <param name="context"></param>
        public IdentityModelStatelessWriter(TypedStatelessWriterContext context): base(context){}

        /// <summary>
        /// Hands back whatever dictionary the base holds; nothing is copied or wrapped here, so
        /// entries added through this interface land in the base's cache.
        /// </summary>
        IDictionary<object, object> IReaderBase.Cache { get { return base.Cache; } }
        /// <summary>
        /// Passed through unchanged, including null when the base reports no level.
        /// </summary>
        IsolationLevel? IReaderBase.TransactionIsolationLevel { get { return base.TransactionIsolationLevel; } }
        IQuery IReaderBase.HqlQuery(string hqlQuery) { return base.HqlQuery(hqlQuery); }
        /// <summary>
        /// With two params overloads, arguments that are all QueryParam bind to the named overload
        /// below, because QueryParam[] is more specific than Object[]; any other arguments come
        /// here as positional values.
        /// </summary>
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params Object[] parameters) { return base.HqlQuery(hqlQuery, mode, parameters);}
        IQuery IReaderBase.HqlQuery(string hqlQuery, HqlMode mode, params QueryParam[] namedParameters) { return base.HqlQuery(hqlQuery, mode, namedParameters);}
        /// <summary>
        /// Commit is the only writer member not tied to an entity type; it forwards straight to the
        /// base.
        /// </summary>
        void IWriterBase.Commit() { base.Commit();}
        /// <summary>
        /// Each read calls base.Linq again rather than caching a queryable in this class.
        /// </summary>
        IQueryable<IUser> IIdentityModelReaderBase.Users { get { return base.Linq<IUser>(); } }

        /// <summary>
        /// Returns an NHibernate ICriteria rooted at IUser for the caller to add restrictions and
        /// projections to.
        /// </summary>
        ICriteria IIdentityModelReaderBase.UserCriteriaQuery()
        {
            return base.Criteria<IUser>();
        }
        IReadOnlyList<IUser> IIdentityModelReaderBase.ListUsers()
        {
            return base.List<IUser>();
        }
        Boolean IIdentityModelReaderBase.AnyUsers()
        {
            return base.Any<IUser>();
        }
        /// <summary>
        /// Count is returned as Int64, matching the base's Count&lt;T&gt;.
        /// </summary>
        Int64 IIdentityModelReaderBase.CountUsers()
        {
            return base.Count<IUser>();
        }
        /// <summary>
        /// This form passes no key, so which record comes back, and what happens when there are
        /// none or several, is decided entirely by base.Single&lt;IUser&gt;().
        /// </summary>
        IUser IIdentityModelReaderBase.SingleUser()
        {
            return base.Single<IUser>();
        }
        IUser IIdentityModelReaderBase.SingleUser(Guid id)
        {
            return base.Single<IUser>(id);
        }
        IUser IIdentityModelReaderBase.SingleOrDefaultUser(Guid id)
        {
            return base.SingleOrDefault<IUser>(id);
        }
        /// <summary>
        /// Only asks the base for a new IUser instance; no Create call is made here.
        /// </summary>
        IUser IIdentityModelReaderBase.NewUser()
        {
            return base.New<IUser>();
        }

        /// <summary>
        /// The three writer overloads for each entity differ only by parameter type, so the
        /// compiler picks the entity from the argument's static type.
        /// </summary>
        void IIdentityModelWriterBase.Create(IUser entity)
        {
            base.Create(entity);
        }
        void IIdentityModelWriterBase.Update(IUser entity)
        {
            base.Update(entity);
        }
        void IIdentityModelWriterBase.Delete(IUser entity)
        {
            base.Delete(entity);
        }
        /// <summary>
        /// A Guid alone can't tell entity types apart, so delete-by-id gets one named method per
        /// entity instead of an overload.
        /// </summary>
        void IIdentityModelWriterBase.DeleteUserById(Guid id)
        {
            base.DeleteById<IUser>(id);
        }
        /// <summary>
        /// Role members mirror the user members one for one, with IRole as the type argument.
        /// </summary>
        IQueryable<IRole> IIdentityModelReaderBase.Roles { get { return base.Linq<IRole>(); } }

        ICriteria IIdentityModelReaderBase.RoleCriteriaQuery()
        {
            return base.Criteria<IRole>();
        }
        IReadOnlyList<IRole> IIdentityModelReaderBase.ListRoles()
        {
            return base.List<IRole>();
        }
        Boolean IIdentityModelReaderBase.AnyRoles()
        {
            return base.Any<IRole>();
        }
        Int64 IIdentityModelReaderBase.CountRoles()
        {
            return base.Count<IRole>();
        }
        IRole IIdentityModelReaderBase.SingleRole()
        {
            return base.Single<IRole>();
        }
        IRole IIdentityModelReaderBase.SingleRole(Guid id)
        {
            return base.Single<IRole>(id);
        }
        IRole IIdentityModelReaderBase.SingleOrDefaultRole(Guid id)
        {
            return base.SingleOrDefault<IRole>(id);
        }
        IRole IIdentityModelReaderBase.NewRole()
        {
            return base.New<IRole>();
        }

        void IIdentityModelWriterBase.Create(IRole entity)
        {
            base.Create(entity);
        }
        void IIdentityModelWriterBase.Update(IRole entity)
        {
            base.Update(entity);
        }
        void IIdentityModelWriterBase.Delete(IRole entity)
        {
            base.Delete(entity);
        }
        void IIdentityModelWriterBase.DeleteRoleById(Guid id)
        {
            base.DeleteById<IRole>(id);
        }
        /// <summary>
        /// User policy members follow the same pattern with IUserPolicy.
        /// </summary>
        IQueryable<IUserPolicy> IIdentityModelReaderBase.UserPolicies { get { return base.Linq<IUserPolicy>(); } }

        ICriteria IIdentityModelReaderBase.UserPolicyCriteriaQuery()
        {
            return base.Criteria<IUserPolicy>();
        }
        IReadOnlyList<IUserPolicy> IIdentityModelReaderBase.ListUserPolicies()
        {
            return base.List<IUserPolicy>();
        }
        Boolean IIdentityModelReaderBase.AnyUserPolicies()
        {
            return base.Any<IUserPolicy>();
        }
        Int64 IIdentityModelReaderBase.CountUserPolicies()
        {
            return base.Count<IUserPolicy>();
        }
        IUserPolicy IIdentityModelReaderBase.SingleUserPolicy()
        {
            return base.Single<IUserPolicy>();
        }
        IUserPolicy IIdentityModelReaderBase.SingleUserPolicy(Guid id)
        {
            return base.Single<IUserPolicy>(id);
        }
        IUserPolicy IIdentityModelReaderBase.SingleOrDefaultUserPolicy(Guid id)
        {
            return base.SingleOrDefault<IUserPolicy>(id);
        }
        IUserPolicy IIdentityModelReaderBase.NewUserPolicy()
        {
            return base.New<IUserPolicy>();
        }

        void IIdentityModelWriterBase.Create(IUserPolicy entity)
        {
            base.Create(entity);
        }
        void IIdentityModelWriterBase.Update(IUserPolicy entity)
        {
            base.Update(entity);
        }
        void IIdentityModelWriterBase.Delete(IUserPolicy entity)
        {
            base.Delete(entity);
        }
        void IIdentityModelWriterBase.DeleteUserPolicyById(Guid id)
        {
            base.DeleteById<IUserPolicy>(id);
        }
        /// <summary>
        /// The entity name is already plural, so list, single and by-id members all keep
        /// UserOptions as it stands.
        /// </summary>
        IQueryable<IUserOptions> IIdentityModelReaderBase.UserOptions { get { return base.Linq<IUserOptions>(); } }

        ICriteria IIdentityModelReaderBase.UserOptionsCriteriaQuery()
        {
            return base.Criteria<IUserOptions>();
        }
        IReadOnlyList<IUserOptions> IIdentityModelReaderBase.ListUserOptions()
        {
            return base.List<IUserOptions>();
        }
        Boolean IIdentityModelReaderBase.AnyUserOptions()
        {
            return base.Any<IUserOptions>();
        }
        Int64 IIdentityModelReaderBase.CountUserOptions()
        {
            return base.Count<IUserOptions>();
        }
        IUserOptions IIdentityModelReaderBase.SingleUserOptions()
        {
            return base.Single<IUserOptions>();
        }
        IUserOptions IIdentityModelReaderBase.SingleUserOptions(Guid id)
        {
            return base.Single<IUserOptions>(id);
        }
        IUserOptions IIdentityModelReaderBase.SingleOrDefaultUserOptions(Guid id)
        {
            return base.SingleOrDefault<IUserOptions>(id);
        }
        IUserOptions IIdentityModelReaderBase.NewUserOptions()
        {
            return base.New<IUserOptions>();
        }

        void IIdentityModelWriterBase.Create(IUserOptions entity)
        {
            base.Create(entity);
        }
        void IIdentityModelWriterBase.Update(IUserOptions entity)
        {
            base.Update(entity);
        }
        void IIdentityModelWriterBase.Delete(IUserOptions entity)
        {
            base.Delete(entity);
        }
        void IIdentityModelWriterBase.DeleteUserOptionsById(Guid id)
        {
            base.DeleteById<IUserOptions>(id);
        }
        /// <summary>
        /// User directory members repeat the pattern once more with IUserDirectory.
        /// </summary>
        IQueryable<IUserDirectory> IIdentityModelReaderBase.UserDirectories { get { return base.Linq<IUserDirectory>(); } }

        ICriteria IIdentityModelReaderBase.UserDirectoryCriteriaQuery()
        {
            return base.Criteria<IUserDirectory>();
        }
        IReadOnlyList<IUserDirectory> IIdentityModelReaderBase.ListUserDirectories()
        {
            return base.List<IUserDirectory>();
        }
        Boolean IIdentityModelReaderBase.AnyUserDirectories()
        {
            return base.Any<IUserDirectory>();
        }
        Int64 IIdentityModelReaderBase.CountUserDirectories()
        {
            return base.Count<IUserDirectory>();
        }
        IUserDirectory IIdentityModelReaderBase.SingleUserDirectory()
        {
            return base.Single<IUserDirectory>();
        }
        IUserDirectory IIdentityModelReaderBase.SingleUserDirectory(Guid id)
        {
            return base.Single<IUserDirectory>(id);
        }
        IUserDirectory IIdentityModelReaderBase.SingleOrDefaultUserDirectory(Guid id)
        {
            return base.SingleOrDefault<IUserDirectory>(id);
        }
        IUserDirectory IIdentityModelReaderBase.NewUserDirectory()
        {
            return base.New<IUserDirectory>();
        }

        void IIdentityModelWriterBase.Create(IUserDirectory entity)
        {
            base.Create(entity);
        }
        void IIdentityModelWriterBase.Update(IUserDirectory entity)
        {
            base.Update(entity);
        }
        void IIdentityModelWriterBase.Delete(IUserDirectory entity)
        {
            base.Delete(entity);
        }
        /// <summary>
        /// Same by-id forwarding as the other entities, to base.DeleteById&lt;IUserDirectory&gt;.
        /// </summary>
        void IIdentityModelWriterBase.DeleteUserDirectoryById(Guid id)
        {
            base.DeleteById<IUserDirectory>(id);
        }
    }
}
