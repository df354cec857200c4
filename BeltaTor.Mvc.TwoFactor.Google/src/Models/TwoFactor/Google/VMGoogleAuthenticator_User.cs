/*
 * Builds a read-only view of one user's Google Authenticator state. The user's Id and name come
 * from the user, and the issuer comes from the policy. The enabled state and secret come from the
 * account configuration only when one exists.
 */
using BeltaTor.Model;
using BeltaTor.TwoFactor.Google;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using System.Linq.Expressions;
using System.Security.Authentication;

namespace BeltaTor.Mvc.Models.TwoFactor.Google {
    public class VMGoogleAuthenticator_User {
        public Guid Id { get; set; }

        [ReadOnly(true)]
        public VMTwoFactorProvider Provider { get; set; }

        [ReadOnly(true)]
        public Boolean Enabled { get; set; }
        [ReadOnly(true)]
        public String Secret { get; set; }
        [ReadOnly(true)]
        public String Issuer { get; set; }
        [ReadOnly(true)]
        public String UserName { get; set; }
        [ReadOnly(true)]
        public Boolean IsConfigured { get; set; }

        /// <summary>
        /// policyConfiguration and user are dereferenced unconditionally. accountConfiguration may
        /// be null, which marks the user as not configured.
        /// </summary>
        public static VMGoogleAuthenticator_User FromConfigurations(GoogleAuthenticator authenticator, GoogleAuthenticatorPolicyConfiguration policyConfiguration, GoogleAuthenticatorAccountConfiguration accountConfiguration, IUser user) {
            var vm = new VMGoogleAuthenticator_User {
                Id = user.Id,
                UserName = user.UserName = user.UserName,
                Provider = VMTwoFactorProvider.FromModel(authenticator),

                Issuer = policyConfiguration.Issuer,

                IsConfigured = accountConfiguration != null
            };

            // Without account configuration, Enabled stays false and Secret stays null.
            // IsConfigured is what separates "disabled" from "never set up".
            if(accountConfiguration != null) {
                vm.Enabled = !accountConfiguration.Disabled;
                vm.Secret = accountConfiguration.Secret;
            }

            return vm;
        }
    }
}
