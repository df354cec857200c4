/*
 * Edits roles: saves and deletes them, and sets their child roles, permissions and users.
 */
using System;
using System.Collections.Generic;
using BeltaTor.Model;

namespace BeltaTor
{
    public interface IRoleManager
    {
        void Save(IRole role);
        void Delete(IRole role);
        /// <summary>
        /// The Set methods take a full list, unlike AddUser and RemoveUser, which change one user
        /// at a time.
        /// </summary>
        void SetChildRoles(IRole role, IEnumerable<Guid> childRoleIds);
        void SetPermissions(IRole role, IEnumerable<string> permissionIdentifiers);
        void AddUser(IRole role, IUser user);
        void RemoveUser(IRole role, IUser user);
        void SetDirectUsers(IRole role, IEnumerable<IUser> users);
    }
}
