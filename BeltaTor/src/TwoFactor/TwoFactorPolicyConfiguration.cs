/*
 * Policy-level two-factor settings. On top of the provider and disabled flag, it records whether
 * accounts may configure the provider, may disable it, and may enroll themselves. By default
 * accounts may configure but not disable or enroll. Equality, hash and text form call the base
 * first and then add the three flags, so two policies are equal only when all five values match.
 */
using Pleasant.Core;
using System;

namespace BeltaTor.TwoFactor
{
    public abstract class TwoFactorPolicyConfiguration : TwoFactorConfiguration
    {
        public bool AllowAccountConfigure { get; private set; }
        public bool AllowAccountDisable { get; private set; }
        public bool AllowEnrollment { get; private set; }

        protected TwoFactorPolicyConfiguration(
            string provider,
            bool disabled = false,
            bool allowAccountConfigure = true,
            bool allowAccountDisable = false,
            bool allowEnrollment = false)
            : base(provider, disabled)
        {
            AllowAccountConfigure = allowAccountConfigure;
            AllowAccountDisable = allowAccountDisable;
            AllowEnrollment = allowEnrollment;
        }

        public override bool Equals(object obj)
        {
            var other = obj as TwoFactorPolicyConfiguration;
            // The type test means an object that is not a policy configuration never compares
            // equal, even if its provider and disabled flag match.
            return other != null
                && base.Equals(obj)
                && Op.Equals(
                    this,
                    other,
                    x => x.AllowAccountConfigure,
                    x => x.AllowAccountDisable,
                    x => x.AllowEnrollment);
        }
        public override int GetHashCode()
        {
            var result = base.GetHashCode()
                ^ Op.GetHashCode(AllowAccountConfigure)
                ^ Op.GetHashCode(AllowAccountDisable)
                ^ Op.GetHashCode(AllowEnrollment);
            return result;
        }
        public override string ToString()
        {
            // The base text comes first, then one line per flag, e.g. "Provider: x", "Disabled:
            // False", then the three Allow lines.
            return base.ToString() + Environment.NewLine
                + string.Format("AllowAccountConfig: {0}", AllowAccountConfigure) + Environment.NewLine
                + string.Format("AllowAccountDisable: {0}", AllowAccountDisable) + Environment.NewLine
                + string.Format("AllowEnrollment: {0}", AllowEnrollment);
        }
    }
}
