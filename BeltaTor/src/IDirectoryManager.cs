/*
 * Manages user directories as a whole. It saves and deletes directory records, checks a user's
 * password against the directory, lists directory users and groups, imports chosen entries by
 * their unique directory ids, and syncs existing users and roles from the directory. Credentials
 * are passed into each call, so the manager keeps no bind between calls.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.Single)]
    public interface IDirectoryManager
    {
        void Save(IUserDirectory directory);
        void Delete(IUserDirectory directory);
        /// <summary>
        /// Besides the check result, the out flag reports a change found during the check.
        /// </summary>
        bool VerifyDirectoryPassword(IUser user, string password, out bool changed);
        IEnumerable<DirectoryUser> ListUsers(IUserDirectory directory, DirectoryCredentials credentials, DirectoryQuery query);
        IEnumerable<DirectoryGroup> ListGroups(IUserDirectory directory, DirectoryCredentials credentials, DirectoryQuery query);
        /// <summary>
        /// Imports only the entries whose unique directory ids are given, with one result per
        /// entry.
        /// </summary>
        IEnumerable<DirectoryImportUserResult> ImportUsers(IUserDirectory directory, DirectoryCredentials credentials, IEnumerable<string> uniqueDirectoryIds);
        IEnumerable<DirectoryImportGroupResult> ImportGroups(IUserDirectory directory, DirectoryCredentials credentials, IEnumerable<string> uniqueDirectoryIds);
        /// <summary>
        /// Takes only a user name and password, with no directory or credentials passed in.
        /// </summary>
        DirectoryImportUserResult ImportUser(string userName, string password);
        /// <summary>
        /// The two flags choose independently whether profile fields and role membership are
        /// refreshed.
        /// </summary>
        void SyncUser(IUser user, DirectoryCredentials credentials, bool syncFields, bool syncRoles);
        IEnumerable<DirectoryImportUserResult> SyncUsers(IUserDirectory directory, DirectoryCredentials credentials, bool syncFields, bool syncRoles);
        void SyncRole(IRole role, DirectoryCredentials credentials);
        IEnumerable<DirectoryImportGroupResult> SyncRoles(IUserDirectory directory, DirectoryCredentials credentials);
    }
}
