/*
 * Holds identity MVC settings fixed at construction and serves as its own configuration source,
 * because Build returns the same instance. With no arguments, an administration role is created,
 * registration and both verification actions are disabled, email verification lasts seven days and
 * a password reset lasts one hour.
 */
using System;
using System.Collections.Generic;
using Pleasant.Authorization;
using BeltaTor.Model;

namespace BeltaTor.Mvc
{
    public class DefaultIdentityMvcConfigurationSource : IIdentityMvcConfiguration, IIdentityMvcConfigurationSource
    {
        public bool CreateAdministrationRole { get; private set; }

        /// <summary>
        /// Left null when no permissions are passed, unlike the two lifespans, which get defaults.
        /// </summary>
        public IEnumerable<Permission> AdministrationRolePermissions { get; private set; }

        public IUserOptions InitialOptions { get; private set; }

        public bool FillAndWarnAdmin { get; private set; }

        public bool AllowRegistration { get; private set; }

        public VerifyActionType VerifyEmailAddressAction { get; private set; }

        public VerifyActionType VerifyPhoneNumberAction { get; private set; }

        /// <summary>
        /// Nullable in type, but the constructor never stores null here because a missing value
        /// becomes seven days.
        /// </summary>
        public TimeSpan? EmailVerificationLifespan { get; private set; }

        public TimeSpan PasswordResetLifespan { get; private set; }

        /// <summary>
        /// A null emailVerificationLifespan gives TimeSpan.FromDays(7), and a null
        /// passwordResetLifespan gives TimeSpan.FromHours(1). Other omitted arguments keep their
        /// declared defaults.
        /// </summary>
        public DefaultIdentityMvcConfigurationSource(bool createAdministrationRole = true, IEnumerable<Permission> administrationRolePermissions = null, bool fillAndWarnAdmin = false, bool allowRegistration = false, VerifyActionType verifyEmailAddressAction = VerifyActionType.Disabled, VerifyActionType verifyPhoneNumberAction = VerifyActionType.Disabled, TimeSpan? emailVerificationLifespan = null, TimeSpan? passwordResetLifespan = null)
        {
            CreateAdministrationRole = createAdministrationRole;
            AdministrationRolePermissions = administrationRolePermissions;
            FillAndWarnAdmin = fillAndWarnAdmin;
            AllowRegistration = allowRegistration;
            VerifyPhoneNumberAction = verifyPhoneNumberAction;
            VerifyEmailAddressAction = verifyEmailAddressAction;
            EmailVerificationLifespan = emailVerificationLifespan ?? TimeSpan.FromDays(7);
            PasswordResetLifespan = passwordResetLifespan ?? TimeSpan.FromHours(1);
        }

        public IIdentityMvcConfiguration Build()
        {
            // Every caller gets this same object. Its setters are private, so the values cannot be
            // changed through this class after construction.
            return this;
        }
    }
}
