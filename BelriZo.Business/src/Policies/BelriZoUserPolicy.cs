/*
 * Converts a stored user policy into a business object that holds password, lockout, two-factor,
 * timeout, profile-edit and IP-filter settings, and writes those settings back to a stored model.
 * FromDataModel copies each setting one to one, converts every IP filter entry through
 * IpFilterPolicy.FromDataModel, and reads the two-factor configurations from the model.
 * CopyToModel writes the settings back except Id. It then reconciles the model's IP filter
 * collection with this object's list by Id: it removes entries that are gone, updates entries that
 * match, and appends entries that are new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.Data;
using Pleasant.Authorization;
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.Model;
using BeltaTor.TwoFactor;
using IUserPolicy = BelriZo.Business.Data.IUserPolicy;
using IpFilteringPolicy = BelriZo.Business.Data.IpFilteringPolicy;

namespace BelriZo.Business.Policies
{
    public class BelriZoUserPolicy
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int PasswordMinLength { get; set; }

        public int? PasswordMaxLength { get; set; }

        public int PasswordMinLower { get; set; }
        public int PasswordMinUpper { get; set; }

        public int PasswordMinDigits { get; set; }

        public int PasswordMinSpecial { get; set; }

        public int PasswordMinVariety { get; set; }

        public bool LockoutEnabled { get; set; }

        public int LockoutMaxFailures { get; set; }

        public TimeSpan? LockoutDuration { get; set; }

        public bool TwoFactorRequired { get; set; }

        public bool TwoFactorAllowRemember { get; set; }

        public bool LockoutAlertEnabled { get; set; }

        public bool LockoutUserAlertEnabled { get; set; }

        public TimeSpan LoginTimeout { get; set; }

        public TimeSpan OAuthTokenTimeout { get; set; }

        public bool CanModifyDisplayName { get; set; }

        public bool CanModifyEmailAddress { get; set; }

        public bool CanModifyPhone { get; set; }

        public IpFilteringAction DefaultAction { get; set; }

        public IEnumerable<IpFilterPolicy> IpFilteringPolicies { get; set; }

        public IEnumerable<TwoFactorPolicyConfiguration> TwoFactorConfigurations { get; set; }


        /// <summary>
        /// Returns null for a null model. A model without an IP filter collection yields an empty
        /// list rather than null, so callers can enumerate IpFilteringPolicies without a check.
        /// </summary>
        public static BelriZoUserPolicy FromDataModel(IUserPolicy model)
        {
            if (model == null)
            {
                return null;
            }

            return new BelriZoUserPolicy
            {
                Id = model.Id,
                Name = model.Name,
                PasswordMinLength = model.PasswordMinLength,
                PasswordMaxLength = model.PasswordMaxLength,
                PasswordMinLower = model.PasswordMinLower,
                PasswordMinUpper = model.PasswordMinUpper,
                PasswordMinDigits = model.PasswordMinDigits,
                PasswordMinSpecial = model.PasswordMinSpecial,
                PasswordMinVariety = model.PasswordMinVariety,
                LockoutEnabled = model.LockoutEnabled,
                LockoutMaxFailures = model.LockoutMaxFailures,
                LockoutDuration = model.LockoutDuration,
                TwoFactorRequired = model.TwoFactorRequired,
                TwoFactorAllowRemember = model.TwoFactorAllowRemember,
                LockoutAlertEnabled = model.LockoutAlertEnabled,
                LockoutUserAlertEnabled = model.LockoutUserAlertEnabled,
                LoginTimeout = model.LoginTimeout,
                OAuthTokenTimeout = model.OAuthTokenTimeout,
                CanModifyDisplayName = model.CanModifyDisplayName,
                CanModifyEmailAddress = model.CanModifyEmailAddress,
                CanModifyPhone = model.CanModifyPhone,
                DefaultAction = model.DefaultAction,
                IpFilteringPolicies = model.IpFilteringPolicies?.Select(IpFilterPolicy.FromDataModel).ToList() ?? new List<IpFilterPolicy>(),
                TwoFactorConfigurations = model.GetTwoFactorConfigurations()
            };
        }

        /// <summary>
        /// Id is not written, so the target keeps its identity. IpFilteringPolicies on both this
        /// object and the model must be non-null, because each is enumerated below.
        /// </summary>
        public void CopyToModel(IUserPolicy model)
        {
            model.Name = Name;
            model.PasswordMinLength = PasswordMinLength;
            model.PasswordMaxLength = PasswordMaxLength;
            model.PasswordMinLower = PasswordMinLower;
            model.PasswordMinUpper = PasswordMinUpper;
            model.PasswordMinDigits = PasswordMinDigits;
            model.PasswordMinSpecial = PasswordMinSpecial;
            model.PasswordMinVariety = PasswordMinVariety;
            model.LockoutEnabled = LockoutEnabled;
            model.LockoutMaxFailures = LockoutMaxFailures;
            model.LockoutDuration = LockoutDuration;
            model.TwoFactorRequired = TwoFactorRequired;
            model.TwoFactorAllowRemember = TwoFactorAllowRemember;
            model.LockoutAlertEnabled = LockoutAlertEnabled;
            model.LockoutUserAlertEnabled = LockoutUserAlertEnabled;
            model.LoginTimeout = LoginTimeout;
            model.OAuthTokenTimeout = OAuthTokenTimeout;
            model.CanModifyDisplayName = CanModifyDisplayName;
            model.CanModifyEmailAddress = CanModifyEmailAddress;
            model.CanModifyPhone = CanModifyPhone;
            model.DefaultAction = DefaultAction;


            // Drops model entries whose Id no longer appears in this object's list. This must run
            // before the update step, because Single there throws for any model entry that has no
            // match here.
            model.IpFilteringPolicies.RemoveMatching(i => !IpFilteringPolicies.Any(ii => ii.Id.Equals(i.Id)));
            // After the removal every remaining model entry has a match here. Single still throws
            // if this object's list holds the same Id twice.
            model.IpFilteringPolicies.ForEach(i => IpFilteringPolicies.Single(ii => ii.Id.Equals(i.Id)).CopyToModel(i));

            // Takes a snapshot of the Ids left after removal, so that only entries not yet stored
            // count as new.
            var existingItems = model.IpFilteringPolicies.Select(i => i.Id).ToList();
            // New entries copy only Action and IpRange and are linked back to the parent policy
            // through UserPolicy. Their Id is not taken from this object. Example: the model holds
            // {A, B} and this list holds {B, C}. A is removed, B is updated in place, and C is
            // added as a new record.
            List<IpFilteringPolicy> newItems = IpFilteringPolicies.Where(i => !existingItems.Contains(i.Id))
                .Select(i => new IpFilteringPolicy()
                {
                    Action = i.Action,
                    IpRange = i.IpRange,
                    UserPolicy = model
                }).ToList();

            model.IpFilteringPolicies.AddRange(newItems);
        }
    }
}
