/*
 * Read-only identity settings: user limits, email and manual confirmation, remember-me, directory
 * support, and the initial roles and default policy given to new users.
 */
using System.Collections.Generic;
using BeltaTor.Model;

namespace BeltaTor
{
    public interface IIdentityConfiguration
    {
        /// <summary>
        /// Nullable, so null means no user limit is set.
        /// </summary>
        int? MaxUserLimit { get; }
        EmailSupportStatus EmailSupportStatus { get; }
        bool EmailConfirmationRequired { get; }
        bool ManualConfirmationRequired { get; }
        bool AllowRememberMe { get; }
        /// <summary>
        /// Generic so the caller gets its own concrete role or policy class back.
        /// </summary>
        IEnumerable<TRole> GetInitialRoles<TRole>() where TRole : class, IRole;
        TPolicy GetDefaultPolicy<TPolicy>() where TPolicy : class, IUserPolicy;
        DirectorySupportStatus DirectorySupportStatus { get; }
        bool AllowDirectoryUserPasswordChanges { get; }
    }
}
