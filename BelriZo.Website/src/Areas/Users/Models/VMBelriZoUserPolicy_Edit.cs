/*
 * Edit-form view model for a user policy. The constructor copies a BelriZoUserPolicy into flat
 * fields that carry range and display annotations, and ToBusinessObject builds a new policy back
 * from them. Each TimeSpan setting is split into separate day, hour, minute or second fields and
 * summed again on the way back. A null lockout duration is carried by the LockoutDisableUser flag.
 * IP filter rules convert both ways through VMIpFilterPolicy, and the default action travels as a
 * string through IpFilteringActionHelper.Convert.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Business.Policies;
using BelriZo.Localization;
using SelviTia.Support;
using BeltaTor.Mvc.Localization;

namespace BelriZo.Website.Areas.Users.Models
{
    public class VMBelriZoUserPolicy_Edit
    {
        /// <summary>
        /// Builds the form from a policy made from a freshly created data entity, so the fields
        /// start with whatever values that new entity holds.
        /// </summary>
        public VMBelriZoUserPolicy_Edit()
            : this(BelriZoUserPolicy.FromDataModel(EntityFactory.Create<BelriZo.Business.Data.IUserPolicy>()))
        {
        }

        public VMBelriZoUserPolicy_Edit(BelriZoUserPolicy model)
        {
            Id = model.Id;

            Name = model.Name;

            #region Password Rules

            PasswordMinLength = model.PasswordMinLength;
            PasswordMaxLength = model.PasswordMaxLength;
            PasswordMinLower = model.PasswordMinLower;
            PasswordMinUpper = model.PasswordMinUpper;
            PasswordMinDigits = model.PasswordMinDigits;
            PasswordMinSpecial = model.PasswordMinSpecial;
            PasswordMinVariety = model.PasswordMinVariety;

            #endregion

            #region Lockout

            LockoutEnabled = model.LockoutEnabled;
            LockoutMaxFailures = model.LockoutMaxFailures;
            TwoFactorRequired = model.TwoFactorRequired;
            TwoFactorAllowRemember = model.TwoFactorAllowRemember;
            LockoutAlertEnabled = model.LockoutAlertEnabled;
            LockoutUserAlertEnabled = model.LockoutUserAlertEnabled;

            // LockoutDisableUser is true exactly when the policy has no lockout duration, and the
            // three duration fields are then zero.
            LockoutDisableUser = !model.LockoutDuration.HasValue;
            // Hours come from TotalHours truncated, so whole days fold into the hour field: 1 day
            // 2:30:15 gives TotalHours 26.504, so 26 hours, 30 minutes and 15 seconds. Fractions
            // of a second are dropped.
            LockoutHours = model.LockoutDuration.HasValue ? (int)model.LockoutDuration.Value.TotalHours : 0;
            LockoutMinutes = model.LockoutDuration.HasValue ? model.LockoutDuration.Value.Minutes : 0;
            LockoutSeconds = model.LockoutDuration.HasValue ? model.LockoutDuration.Value.Seconds : 0;

            #endregion

            #region Session

            // Only the day, hour and minute components are kept, so seconds are lost on a round
            // trip: 1.02:03:45 becomes 1, 2 and 3, and ToBusinessObject rebuilds it as 1.02:03:00.
            LoginTimeoutDays = model.LoginTimeout.Days;
            LoginTimeoutHours = model.LoginTimeout.Hours;
            LoginTimeoutMinutes = model.LoginTimeout.Minutes;
            OAuthTokenTimeoutDays = model.OAuthTokenTimeout.Days;
            OAuthTokenTimeoutHours = model.OAuthTokenTimeout.Hours;
            OAuthTokenTimeoutMinutes = model.OAuthTokenTimeout.Minutes;

            #endregion

            #region Account

            CanModifyDisplayName = model.CanModifyDisplayName;
            CanModifyEmailAddress = model.CanModifyEmailAddress;
            CanModifyPhone = model.CanModifyPhone;

            #endregion

            #region IPFiltering
            // The action is held as a string for the editor and converted back in
            // ToBusinessObject.
            DefaultAction = IpFilteringActionHelper.Convert(model.DefaultAction);
            // Each filter rule is wrapped in its own view model, keeping the policy's order.
            IpFilterPolicies = model.IpFilteringPolicies.Select(i => new VMIpFilterPolicy(i)).ToList();

            #endregion
        }

        public Guid Id { get; set; }

        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Name")]
        public String Name { get; set; }

        #region Password Rules

        [Range(1, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MinimumLength")]
        public int PasswordMinLength { get; set; }

        /// <summary>
        /// Nullable, so the maximum may be left unset; Range checks only a supplied value.
        /// </summary>
        [Range(1, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MaximumLength")]
        public int? PasswordMaxLength { get; set; }

        [Range(0, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberLowercaseCharacters")]
        public int PasswordMinLower { get; set; }

        [Range(0, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberUppercaseCharacters")]
        public int PasswordMinUpper { get; set; }

        [Range(0, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredDigits")]
        public int PasswordMinDigits { get; set; }

        [Range(0, 255)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredNumberSpecialCharacters")]
        public int PasswordMinSpecial { get; set; }

        /// <summary>
        /// The upper bound of 4 caps how many kinds of character can be required.
        /// </summary>
        [Range(0, 4)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RequiredVariety")]
        public int PasswordMinVariety { get; set; }

        #endregion

        #region Lockout

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Status")]
        public bool LockoutEnabled { get; set; }

        /// <summary>
        /// Zero is allowed, and the upper end is unbounded.
        /// </summary>
        [Range(0, Int32.MaxValue)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "MaximumConsecutiveFailures")]
        public int LockoutMaxFailures { get; set; }

        /// <summary>
        /// No 23-hour cap here, because this field also carries whole days converted to hours by
        /// the constructor.
        /// </summary>
        [Range(0, Int32.MaxValue)]
        public int LockoutHours { get; set; }

        [Range(0, 59)]
        public int LockoutMinutes { get; set; }

        [Range(0, 59)]
        public int LockoutSeconds { get; set; }

        /// <summary>
        /// When true, ToBusinessObject stores a null LockoutDuration and ignores the hour, minute
        /// and second fields.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DurationUntilReset")]
        public bool LockoutDisableUser { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Status")]
        public bool TwoFactorRequired { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "BrowserRememberFlag")]
        public bool TwoFactorAllowRemember { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LockoutAlertEnabled")]
        public bool LockoutAlertEnabled { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LockoutUserAlertEnabled")]
        public bool LockoutUserAlertEnabled { get; set; }

        #endregion

        #region Session

        /// <summary>
        /// Days are unbounded, while hours (0 to 23) and minutes (0 to 59) match the ranges of
        /// TimeSpan components.
        /// </summary>
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LoginTimeout")]
        [Range(0, Int32.MaxValue)]
        public int LoginTimeoutDays { get; set; }

        [Range(0, 23)]
        public int LoginTimeoutHours { get; set; }

        [Range(0, 59)]
        public int LoginTimeoutMinutes { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "OAuthTokenTimeout")]
        [Range(0, Int32.MaxValue)]
        public int OAuthTokenTimeoutDays { get; set; }

        [Range(0, 23)]
        public int OAuthTokenTimeoutHours { get; set; }

        [Range(0, 59)]
        public int OAuthTokenTimeoutMinutes { get; set; }

        #endregion

        #region Account

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyDisplayNameQuestion")]
        public bool CanModifyDisplayName { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyEmailQuestion")]
        public bool CanModifyEmailAddress { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ModifyPhoneNumberQuestion")]
        public bool CanModifyPhone { get; set; }

        #endregion

        #region IP Filtering
        /// <summary>
        /// The UIHint picks the IpFilteringAction editor template; the value is the string form
        /// produced by IpFilteringActionHelper.Convert.
        /// </summary>
        [UIHint("IpFilteringAction")]
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "DefaultAction")]
        public String DefaultAction { get; set; }

        /// <summary>
        /// Must be non-null when ToBusinessObject runs, since Select is called on it directly.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "IpFilterPolicies")]
        public List<VMIpFilterPolicy> IpFilterPolicies { get; set; }
        #endregion

        /// <summary>
        /// Builds a new policy from the form fields. The lockout, login and token durations are not
        /// set in the initializer but computed afterwards from their component fields.
        /// </summary>
        public BelriZoUserPolicy ToBusinessObject()
        {
            // The filter rules are converted one by one through VMIpFilterPolicy.ToBusinessObject,
            // and the action string goes back through IpFilteringActionHelper.Convert.
            var model =  new BelriZoUserPolicy
            {
                Id = this.Id,
                Name = this.Name,
                    #region Password Rules

                PasswordMinLength = this.PasswordMinLength,
                PasswordMaxLength = this.PasswordMaxLength,
                PasswordMinLower = this.PasswordMinLower,
                PasswordMinUpper = this.PasswordMinUpper,
                PasswordMinDigits = this.PasswordMinDigits,
                PasswordMinSpecial = this.PasswordMinSpecial,
                PasswordMinVariety = this.PasswordMinVariety,

                #endregion

                #region Lockout

                LockoutEnabled = this.LockoutEnabled,
                LockoutMaxFailures = LockoutMaxFailures,
                TwoFactorRequired = this.TwoFactorRequired,
                TwoFactorAllowRemember = this.TwoFactorAllowRemember,
                LockoutAlertEnabled = this.LockoutAlertEnabled,
                LockoutUserAlertEnabled = this.LockoutUserAlertEnabled,

                #endregion

                #region Account

                CanModifyDisplayName = this.CanModifyDisplayName,
                CanModifyEmailAddress = this.CanModifyEmailAddress,
                CanModifyPhone = this.CanModifyPhone,
                #endregion

                #region IPFiltering
                DefaultAction = IpFilteringActionHelper.Convert(this.DefaultAction),
                IpFilteringPolicies = this.IpFilterPolicies.Select(i => i.ToBusinessObject()).ToList()
                #endregion
            };

            // Summed from components, for example 26 hours, 30 minutes and 15 seconds give
            // 1.02:30:15, which matches what the constructor split. When LockoutDisableUser is
            // set, the duration is null.
            model.LockoutDuration = LockoutDisableUser ? (TimeSpan?)null : TimeSpan.FromHours(LockoutHours) + TimeSpan.FromMinutes(LockoutMinutes) + TimeSpan.FromSeconds(LockoutSeconds);
            // For example 1 day, 2 hours and 3 minutes give 1.02:03:00.
            model.LoginTimeout = TimeSpan.FromDays(LoginTimeoutDays) + TimeSpan.FromHours(LoginTimeoutHours) + TimeSpan.FromMinutes(LoginTimeoutMinutes);
            // Same composition as the login timeout, using the OAuth token fields.
            model.OAuthTokenTimeout = TimeSpan.FromDays(OAuthTokenTimeoutDays) + TimeSpan.FromHours(OAuthTokenTimeoutHours) + TimeSpan.FromMinutes(OAuthTokenTimeoutMinutes);

            return model;
        }
    }
}
