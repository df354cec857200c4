/*
 * Edits the Google Authenticator section of a user policy through VMBase. On load,
 * DoSpecialLoadFromModel always sets Provider, then copies the stored "google-authenticator"
 * configuration into the editable fields unless only display fields are wanted. On save,
 * DoSpecialSaveToModel builds a whole new configuration from the fields and stores it on the
 * policy. Enabled is kept inverted, as Disabled, on both paths. The constructor uses reflection to
 * build expression-tree maps for the policy's Id and Name.
 */
using BeltaTor.Model;
using BeltaTor.TwoFactor.Google;
using Pleasant.Web.Mvc.ViewModel;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Authentication;
using System.Web.Mvc;

namespace BeltaTor.Mvc.Models.TwoFactor.Google {
    public class VMGoogleAuthenticator_Policy : VMBase<VMGoogleAuthenticator_Policy, IUserPolicy> {
        private ModelMap IdMap;
        private ModelMap PolicyNameMap;

        [ReadOnly(true)]
        public String PolicyName { get; set; }

        [ReadOnly(true)]
        public VMTwoFactorProvider Provider { get; set; }

        [Required]
        public Boolean Enabled { get; set; }

        [Required]
        [Display(ResourceType=typeof(Localization.BeltaTor_TwoFactor_Google_Mvc_Resources), Name="UserCanGenerateCode")]
        public Boolean CanReset { get; set; }
        [Required]
        [Display(ResourceType=typeof(Localization.BeltaTor_TwoFactor_Google_Mvc_Resources), Name="UserCanDisableProvider")]
        public Boolean CanDisable { get; set; }
        [Required]
        [Display(ResourceType=typeof(Localization.BeltaTor_TwoFactor_Google_Mvc_Resources), Name="UserCanEnroll")]
        public Boolean CanEnroll { get; set; }

        [Required]
        [Display(ResourceType=typeof(Localization.BeltaTor_TwoFactor_Google_Mvc_Resources), Name="ServiceName")]
        public String Issuer { get; set; }

        /// <summary>
        /// If no configuration is stored, the editable fields keep their defaults: false for the
        /// flags and null for Issuer.
        /// </summary>
        protected override void DoSpecialLoadFromModel(IUserPolicy model, Boolean displayFieldsOnly) {
            this.Provider = VMTwoFactorProvider.FromModel(new GoogleAuthenticator());

            // Provider is set before this return, so display-only loads still show the provider.
            if(displayFieldsOnly) { return; }

            GoogleAuthenticatorPolicyConfiguration config = model.GetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>("google-authenticator");
            if(config != null) {
                this.Enabled = !config.Disabled;
                this.CanReset = config.AllowAccountConfigure;
                this.CanDisable = config.AllowAccountDisable;
                this.CanEnroll = config.AllowEnrollment;
                this.Issuer = config.Issuer;
            }
        }

        protected override void DoSpecialSaveToModel(IUserPolicy model) {
            // The arguments are positional, and three of them are adjacent booleans. Reordering
            // them still compiles but silently swaps settings. Passing !Enabled means that Enabled
            // true is stored as Disabled false.
            GoogleAuthenticatorPolicyConfiguration config = new GoogleAuthenticatorPolicyConfiguration(
                Issuer,
                CanReset,
                CanDisable,
                !Enabled,
                CanEnroll
            );

            // The configuration is built fresh from every field, so all settings are written, not
            // only the ones that changed.
            model.SetTwoFactorConfiguration<GoogleAuthenticatorPolicyConfiguration>(config);
        }

        public VMGoogleAuthenticator_Policy() : base(true) {
            // Builds the equivalent of m => (object)m.Id. Expression.Property, given the getter
            // MethodInfo, produces a property access. Expression.Convert casts the value to object
            // to fit the Func<IUserPolicy, Object> signature.
            var idParam = Expression.Parameter(typeof(IUserPolicy), "m");
            // Type.GetMethod on an interface type only searches that interface's own members. If
            // get_Id were found nowhere, it would return null and Expression.Property would throw
            // during construction.
            IdMap = ModelMap(Expression.Lambda<Func<IUserPolicy, Object>>(Expression.Convert(Expression.Property(idParam,  typeof(IUserPolicy).GetMethod("get_Id",  BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)), typeof(object)), idParam));
            var policyNameParam = Expression.Parameter(typeof(IUserPolicy), "m");
            // This builds m => m.Name with no Convert. Expression.Lambda accepts the body only if
            // its type can be assigned to Object by reference.
            PolicyNameMap = ModelMap(Expression.Lambda<Func<IUserPolicy, Object>>(Expression.Property(policyNameParam,  typeof(IUserPolicy).GetMethod("get_Name",  BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)), policyNameParam));
        }
    }
}
