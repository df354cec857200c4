/*
 * Describes one connection to a user directory. A caller binds with credentials, then searches or
 * fetches users and groups, follows membership from a user to groups or from a group to users,
 * sets passwords and builds binding names.
 */
using System;
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
    [Injectable(InjectableCardinality.Multiple)]
    public interface IDirectoryConnection : IDisposable
    {
        /// <summary>
        /// Reports success as a bool instead of throwing, so callers must check the result before
        /// they search.
        /// </summary>
        bool Bind(DirectoryCredentials credentials);
        IEnumerable<DirectoryUser> SearchUsers(DirectoryQuery query);
        /// <summary>
        /// Two lookups for the same user: by the directory's unique id string, or from a local
        /// IUser record.
        /// </summary>
        DirectoryUser GetUser(string uniqueDirectoryId);
        DirectoryUser GetUser(IUser user);
        IEnumerable<DirectoryGroup> SearchGroups(DirectoryQuery query);
        DirectoryGroup GetGroup(string uniqueDirectoryId);
        /// <summary>
        /// The original password is passed along with the new one, for directories that need both
        /// to change it.
        /// </summary>
        void SetPassword(IUser user, string originalPassword, string newPassword);
        void SetPassword(DirectoryUser directoryUser, string originalPassword, string newPassword);
        string GetBindingNameFor(IUser user);
        string GetBindingNameFor(IUserDirectory directory, DirectoryUser user);
        IEnumerable<DirectoryGroup> GetGroupsForUser(DirectoryUser directoryUser);
        IEnumerable<DirectoryUser> GetUsersForGroup(DirectoryGroup directoryGroup);
    }
}
