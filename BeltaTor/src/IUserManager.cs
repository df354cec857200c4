/*
 * Runs the user account lifecycle: create, update, delete, lockout and access failures, enable and
 * disable, confirmation, passwords and direct roles.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using BeltaTor.Model;

namespace BeltaTor
{
    [Injectable(InjectableCardinality.Single)]
    public interface IUserManager
    {
        /// <summary>
        /// Works with MaxUserLimit in the configuration.
        /// </summary>
        int RemainingUserSlots { get; }
        UserStatus GetCurrentStatus(IUser user);
        /// <summary>
        /// applyInitialRoles defaults to false, so the configured initial roles are only given when
        /// the caller asks.
        /// </summary>
        void Create(IUser user, string password, bool applyInitialRoles = false);
        /// <summary>
        /// An external-login account is created without a password.
        /// </summary>
        void Create(IUser user, ExternalLoginInfo loginInfo);
        void Update(IUser user);
        void Delete(IUser user);
        void AccessFailed(IUser user);
        void ResetLockout(IUser user);
        void EnableUser(IUser user);
        void DisableUser(IUser user);
        void ConfirmUser(IUser user);
        void SetPassword(IUser user, string password);
        void RemovePassword(IUser user);
        void ChangePassword(IUser user, string originalPassword, string newPassword);
        void SetDirectRoles(IUser user, IEnumerable<IRole> roles);
    }
}
