using System;
using BelriZo.Business;
using BelriZo.Business.Data;
using BeltaTor.TwoFactor;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;
using System.Net;
using System.Security.Claims;
using BeltaTor.Context;
using BeltaTor.Owin;

namespace BelriZo.Website
{
    public static class SignInHelper
    {
        /// <summary>
        /// Translates a BelriZo User into an identity that only allows for resetting the password.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public static ClaimsIdentity CreatePasswordChangeIdentity(IUser user)
        {
            return CreatePartiallyVerifiedIdentity(user.Id, ((BeltaTor.Model.IUser)user).DirectoryQualifiedName(), "PasswordChange");
        }

        public static ClaimsIdentity CreatePasswordChangeIdentity(IResetUser user)
        {
            return CreatePartiallyVerifiedIdentity(user.Id, user.DirectoryQualifiedName(), "PasswordChange");
        }

        public static ClaimsIdentity CreatePasswordResetIdentity(IResetUser user)
        {
            return CreatePartiallyVerifiedIdentity(user.Id, user.DirectoryQualifiedName(), "PasswordReset");
        }

        /// <summary>
        /// Determines whether a user may log into the application (at this point in the login process).
        /// This determines whether the user's IP is in a blocked range if the IP filtering policy is enabled.
        /// </summary>
        /// <param name="context">
        /// The context of the sign in attempt. This should have the user's IP address. Both this and policy are needed
        /// to determine the final result.
        /// </param>
        /// <param name="policy">
        /// The user's policy. This should have the IP filtering policy. Both this and context are needed
        /// to determine the final result.
        /// </param>
        /// <returns>
        /// Whether or not the user may log into the application.
        /// </returns>
        public static IpFilteringAction DetermineSignInRequirements(IBelriZoOperationContext context, IUserPolicy policy)
        {
            // Allow is returned whenever the IP filtering feature is not activated; the policy is
            // not consulted then.
            IpFilteringAction ipFilteringAction = IpFilteringAction.Allow;

            if (PasswordServerActivation.HasFeature(PasswordServerActivation.IpFilteringPolicy))
            {
                var clientIp = context.IpAddress;
                IPAddress userIp;
                if (!IPAddress.TryParse(clientIp, out userIp))
                {
                    // An unparsable client IP fails the sign-in with an exception rather than
                    // falling back to the default action.
                    throw new Exception(String.Format("IP <{0}> is not a valid IP address", clientIp));
                }

                // The first matching rule wins, so the order of IpFilteringPolicies decides
                // overlaps; no match uses the policy default.
                var matchedFilteringPolicy = policy.IpFilteringPolicies.FirstOrDefault(i => IpAddressInputHelper.DoesInputContainIp(i.IpRange, userIp));
                ipFilteringAction = matchedFilteringPolicy?.Action ?? policy.DefaultAction;
                // Only Deny is overridden for loopback; other actions apply to loopback as they
                // are.
                if (IPAddress.IsLoopback(userIp) && ipFilteringAction == IpFilteringAction.Deny)
                {
                    ipFilteringAction = IpFilteringAction.Allow; // This will allow loopback to always work in case it was accidentally blocked
                }
            }

            return ipFilteringAction;
        }

        /// <summary>
        /// Determines whether a user requires two-factor authentication.
        /// </summary>
        /// <param name="context">The app context.</param>
        /// <param name="user">The user.</param>
        /// <param name="policy">The user's policy.</param>
        /// <param name="twoFactorProviderList">The list of two-factor providers.</param>
        /// <param name="requiredAction">
        /// If two-factor is required, set to the appropriate redirect. Set to <code>null</code> if two-factor
        /// not required.
        /// </param>
        /// <param name="identity">
        /// If two-factor is required, a partially-authenticated identity is returned with additional info
        /// about the required two-factor actions.
        /// </param>
        /// <returns>If two-factor is required.</returns>
        public static bool IsTwoFactorRequired(IIdentityOperationContext context, IUser user, IUserPolicy policy, ITwoFactorProviderList twoFactorProviderList, out string requiredAction, out ClaimsIdentity identity)
        {
            return IsTwoFactorRequired(context, user, policy, twoFactorProviderList, user.Id, ((BeltaTor.Model.IUser)user).DirectoryQualifiedName(), out requiredAction, out identity);
        }

        public static bool IsTwoFactorRequired(IIdentityOperationContext context, IResetUser user, IUserPolicy policy, ITwoFactorProviderList twoFactorProviderList, out string requiredAction, out ClaimsIdentity identity)
        {
            // A reset user is copied to a user so the provider list can evaluate it, while the id
            // and name still come from the reset user.
            return IsTwoFactorRequired(context, user.CopyToUser(), policy, twoFactorProviderList, user.Id, user.DirectoryQualifiedName(), out requiredAction, out identity);
        }

        private static bool IsTwoFactorRequired(IIdentityOperationContext context, IUser user, IUserPolicy policy, ITwoFactorProviderList twoFactorProviderList, Guid userId, string userDirectoryQualifiedName, out string requiredAction, out ClaimsIdentity identity)
        {
            // A user already holding an enrollment identity is not sent to the two-factor check
            // again.
            var isPartiallyVerified = context.ActingUser.HasClaim("BeltaTor.PartiallyVerified", "EnrollTwoFactor");

            // Default providers come first, then by name, so the claim order on the identity is
            // stable between requests.
            var availableProviders = twoFactorProviderList.GetProvidersFor(user, policy)
                .OrderByDescending(x => x.IsDefault)
                .ThenBy(x => x.Provider.Name) // Fallback so we always get the same order
                .ToList();

            // Usable means enabled and configured; enrollable means enrollment is allowed. A
            // provider can be in both lists.
            var usableProviderList = availableProviders
                .Where(x => x.IsEnabled && x.IsConfigured)
                .Select(x => x.Provider)
                .ToList();

            var availableProviderList = availableProviders
                .Where(x => x.AllowEnrollment)
                .Select(x => x.Provider)
                .ToList();

            // If the policy requires two-factor and we don't have any available, redirect to enrollment.
            if (policy.TwoFactorRequired && !usableProviderList.Any() && availableProviderList.Any())
            {
                identity = CreateTwoFactorEnrollmentIdentity(userId, userDirectoryQualifiedName, policy, availableProviderList);
                requiredAction = "RequiresTwoFactorEnrollment";
                return true;
            }

            // If two-factor is required or if two-factor is enabled (and we're not enrolling)
            if (!isPartiallyVerified && (policy.TwoFactorRequired || usableProviderList.Any()))
            {
                identity = CreateTwoFactorIdentity(userId, userDirectoryQualifiedName, policy, usableProviderList);
                requiredAction = "RequiresTwoFactor";
                return true;
            }

            // Both out values are null whenever false is returned.
            identity = null;
            requiredAction = null;
            return false;
        }

        /// <summary>
        /// The purpose claim tells later steps which limited action this identity permits: a
        /// password change, a reset, two-factor, or enrollment.
        /// </summary>
        private static ClaimsIdentity CreatePartiallyVerifiedIdentity(Guid userId, string userDirectoryQualifiedName, string purpose)
        {
            var identity = new ClaimsIdentity("PartiallyVerifiedCookie");
            identity.AddClaim(new Claim("http://schemas.microsoft.com/accesscontrolservice/2010/07/claims/identityprovider", "BeltaTor"));
            identity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier", userId.ToString()));
            identity.AddClaim(new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userDirectoryQualifiedName));
            identity.AddClaim(new Claim("BeltaTor.PartiallyVerified", purpose));

            return identity;
        }

        private static ClaimsIdentity CreateTwoFactorIdentity(Guid userId, string userDirectoryQualifiedName, IUserPolicy policy, IEnumerable<ITwoFactorProvider> providers)
        {
            var identity = CreatePartiallyVerifiedIdentity(userId, userDirectoryQualifiedName, "TwoFactor");
            if (policy.TwoFactorAllowRemember)
            {
                identity.AddClaim(new Claim("BeltaTor.TwoFactorRemember", "Allowed"));
            }

            // One claim per provider identifier, in the order of the list passed in.
            identity.AddClaims(providers.Select(x => new Claim("BeltaTor.TwoFactorProvider", x.Identifier)));

            return identity;
        }

        private static ClaimsIdentity CreateTwoFactorEnrollmentIdentity(Guid userId, string userDirectoryQualifiedName, IUserPolicy policy, IEnumerable<ITwoFactorProvider> providers)
        {
            // Same claim shape as the two-factor identity; only the purpose value differs.
            var identity = CreatePartiallyVerifiedIdentity(userId, userDirectoryQualifiedName, "EnrollTwoFactor");
            if (policy.TwoFactorAllowRemember)
            {
                identity.AddClaim(new Claim("BeltaTor.TwoFactorRemember", "Allowed"));
            }

            identity.AddClaims(providers.Select(x => new Claim("BeltaTor.TwoFactorProvider", x.Identifier)));

            return identity;
        }
    }
}
