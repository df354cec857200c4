using System;
using System.Collections.Generic;

namespace BelriZo.Business.Reports
{
    /// <summary>
    /// This class is intended to represent a user policy as it pertains to the settings report.
    /// </summary>
    public class SettingsReportUserPolicy
    {
        /// <summary>
        /// This is the policy name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// This is the minimum policy length.
        /// </summary>
        public int? MinLength { get; set; }
        /// <summary>
        /// This is the maximum policy length.
        /// </summary>
        public int? MaxLength { get; set; }
        /// <summary>
        /// This is the minimum number of uppercase characters that need to be included to pass this policy.
        /// </summary>
        public int? MinUpperCase { get; set; }
        /// <summary>
        /// This is the minimum number of lowercase characters that need to be included to pass this policy.
        /// </summary>
        public int? MinLowerCase { get; set; }
        /// <summary>
        /// This is the minimum number of numerical characters that need to be included to pass this policy.
        /// </summary>
        public int? MinDigits { get; set; }
        /// <summary>
        /// This is the minimum number of special (i.e. nonalphanumeric) characters that need to be included to pass this policy.
        /// </summary>
        public int? MinSpecial { get; set; }
        /// <summary>
        /// This is the minimum combination that is required of a passing password.
        /// </summary>
        public int? Combination { get; set; }
        /// <summary>
        /// This is the number of failed attempts to sign in before an account is locked.
        /// </summary>
        public int MaxFailuresBeforeLockout { get; set; }
        /// <summary>
        /// This value indicates if failed attempts cause account lockout.
        /// </summary>
        public bool LockoutEnabled { get; set; }
        /// <summary>
        /// This value indicates how long a failed attempt is retained before it is no longer included in max failure lockout count.
        /// </summary>
        public TimeSpan? LockoutDuration { get; set; }
        /// <summary>
        /// This flag indicates if the policy demands two factor auth.
        /// </summary>
        public bool TwoFactorRequired { get; set; }
        /// <summary>
        /// This is the flag indicating if two factor requirements can be remembered.
        /// </summary>
        public bool AllowRemember { get; set; }
        /// <summary>
        /// This flag identifies the default password policy.
        /// </summary>
        public bool IsDefaultPolicy { get; set; }
        /// <summary>
        /// This is the list of users to which this policy applies.
        /// </summary>
        public IList<String> AppliedUsers { get; set; }
        /// <summary>
        /// This is the list of roles to which this policy applies.
        /// </summary>
        public IList<String> AppliedRoles { get; set; }
    }
}
