/*
 * Holds one user's Base32 shared secret and disabled flag for this provider as an immutable value,
 * built either from JSON or by the policy configuration.
 */
using Newtonsoft.Json;
using Pleasant.Core;
using System;

namespace BeltaTor.TwoFactor.Google
{
    public class GoogleAuthenticatorAccountConfiguration : TwoFactorConfiguration
    {
        /// <summary>
        /// The constructor is internal, so code outside the assembly gets instances through the
        /// policy's Create and Update. A null, empty or whitespace secret is rejected.
        /// </summary>
        [JsonConstructor]
        internal GoogleAuthenticatorAccountConfiguration(string secret, bool disabled = false)
            : base(GoogleAuthenticator.ProviderKey, disabled)
        {
            if (String.IsNullOrWhiteSpace(secret))
            {
                throw new ArgumentNullException("secret");
            }
            Secret = secret;
        }

        #region Pleasant boilerplate code
        public string Secret { get; private set; }

        public override bool Equals(object obj)
        {
            GoogleAuthenticatorAccountConfiguration item = obj as GoogleAuthenticatorAccountConfiguration;
            // Equality and hashing combine the base fields with Secret, so two configurations that
            // differ only in their secret are unequal.
            return item != null && base.Equals(obj) && Op.Equals(this, obj, x => x.Secret);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode()
                ^ Op.GetHashCode(Secret);
        }
        public override string ToString()
        {
            return base.ToString() + Environment.NewLine + String.Format("Secret:{0}", Secret);
        }
        #endregion
    }
}
