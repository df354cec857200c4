/*
 * Read access to five entity kinds: users, roles, policies, user options and directories. Each
 * kind has the same nine members: a LINQ queryable, an NHibernate criteria query, a full list, an
 * existence test, a count, three single-item fetches and a factory for a new instance. A change to
 * one kind's pattern should be repeated for the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace BeltaTor.Model
{
    [Injectable(InjectableCardinality.Multiple)]
    public interface IIdentityModelReaderBase : IReaderBase, IDisposable
    {
        /// <summary>
        /// An IQueryable, so filters written against it are composed into the query.
        /// </summary>
        IQueryable<IUser> Users { get; }
        /// <summary>
        /// The NHibernate ICriteria form, for building a query in code.
        /// </summary>
        ICriteria UserCriteriaQuery();
        IReadOnlyList<IUser> ListUsers();
        bool AnyUsers();
        /// <summary>
        /// Returns a long, not an int, so large tables do not overflow the count.
        /// </summary>
        long CountUsers();
        /// <summary>
        /// Three fetch forms: SingleUser() expects the query to yield exactly one user,
        /// SingleUser(id) fetches by key, and SingleOrDefaultUser(id) can return null when no user
        /// has that id.
        /// </summary>
        IUser SingleUser();
        IUser SingleUser(Guid id);
        IUser SingleOrDefaultUser(Guid id);
        /// <summary>
        /// Creates an instance in memory only; it is stored when it is passed to a writer.
        /// </summary>
        IUser NewUser();

        IQueryable<IRole> Roles { get; }
        ICriteria RoleCriteriaQuery();
        IReadOnlyList<IRole> ListRoles();
        bool AnyRoles();
        long CountRoles();
        IRole SingleRole();
        IRole SingleRole(Guid id);
        IRole SingleOrDefaultRole(Guid id);
        IRole NewRole();

        IQueryable<IUserPolicy> UserPolicies { get; }
        ICriteria UserPolicyCriteriaQuery();
        IReadOnlyList<IUserPolicy> ListUserPolicies();
        bool AnyUserPolicies();
        long CountUserPolicies();
        IUserPolicy SingleUserPolicy();
        IUserPolicy SingleUserPolicy(Guid id);
        IUserPolicy SingleOrDefaultUserPolicy(Guid id);
        IUserPolicy NewUserPolicy();

        IQueryable<IUserOptions> UserOptions { get; }
        ICriteria UserOptionsCriteriaQuery();
        IReadOnlyList<IUserOptions> ListUserOptions();
        bool AnyUserOptions();
        long CountUserOptions();
        IUserOptions SingleUserOptions();
        IUserOptions SingleUserOptions(Guid id);
        IUserOptions SingleOrDefaultUserOptions(Guid id);
        IUserOptions NewUserOptions();

        IQueryable<IUserDirectory> UserDirectories { get; }
        ICriteria UserDirectoryCriteriaQuery();
        IReadOnlyList<IUserDirectory> ListUserDirectories();
        bool AnyUserDirectories();
        long CountUserDirectories();
        IUserDirectory SingleUserDirectory();
        IUserDirectory SingleUserDirectory(Guid id);
        IUserDirectory SingleOrDefaultUserDirectory(Guid id);
        IUserDirectory NewUserDirectory();
    }
}
