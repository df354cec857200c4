/*
 * Contract for syncing users and roles from a directory connection. Each bool method reports
 * whether local data changed, and ValidateDirectoryUser returns messages. Only one implementation
 * is expected.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Context;
using BeltaTor.Model;
using System.Collections.Generic;

namespace BeltaTor.DirectoryServices
{
    [Injectable(InjectableCardinality.OnlyOne)]
    public interface IDirectorySync
    {
        /// <summary>
        /// syncFields and syncRoles choose which parts run; DirectorySync returns false when both
        /// are false.
        /// </summary>
        bool SyncUser(IIdentityOperationContext context, IDirectoryConnection connection, IUser user, bool syncFields, bool syncRoles);
        bool UpdateRolesForUser(IIdentityOperationContext context, IDirectoryConnection connection, IUser user);
        bool SyncRole(IIdentityOperationContext context, IDirectoryConnection connection, IRole role);
        bool UpdateUsersForRole(IIdentityOperationContext context, IDirectoryConnection connection, IRole role);
        IEnumerable<IdentityValidationMessage> ValidateDirectoryUser(IIdentityOperationContext context, DirectoryUser user);
    }
}
