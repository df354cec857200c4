/*
 * Builds the view model for a user's own Google Authenticator page by combining the provider
 * description, the policy's permissions and issuer, and the account's secret and state. Token is
 * the only field marked [Required], so model validation fails only when it is empty; the fields
 * marked read-only are filled from configuration instead.
 */
using BeltaTor.TwoFactor.Google;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Security.Authentication;
using System.Web.Mvc;

namespace BeltaTor.Mvc.Models.TwoFactor.Google {
    public class VMGoogleAuthenticator_Account {
        [ReadOnly(true)]
        public VMTwoFactorProvider Provider { get; set; }
        [ReadOnly(true)]
        public Boolean CanReset { get; set; }
        [ReadOnly(true)]
        public Boolean CanDisable { get; set; }

        [ReadOnly(true)]
        public Boolean Enabled { get; set; }
        public String Secret { get; set; }

        [ReadOnly(true)]
        public String Issuer { get; set; }
        [Required]
        public String Token { get; set; }

        /// <summary>
        /// Enabled is the inverse of the account's Disabled flag, and CanReset comes from
        /// AllowAccountConfigure. Both configurations are dereferenced without checks, so passing
        /// null for either throws a NullReferenceException.
        /// </summary>
        public static VMGoogleAuthenticator_Account FromConfigurations(GoogleAuthenticator authenticator, GoogleAuthenticatorPolicyConfiguration policyConfiguration, GoogleAuthenticatorAccountConfiguration accountConfiguration) {
            return new VMGoogleAuthenticator_Account {
                Provider = VMTwoFactorProvider.FromModel(authenticator),
                CanReset = policyConfiguration.AllowAccountConfigure,
                CanDisable = policyConfiguration.AllowAccountDisable,

                Enabled = !accountConfiguration.Disabled,
                Secret = accountConfiguration.Secret,

                Issuer = policyConfiguration.Issuer
            };
        }
    }
}
