using System;
using System.Diagnostics.CodeAnalysis;
using Pleasant.Core;

namespace BeltaTor {
    /// <summary>
    /// Used by the external login functionality to pass along information between a login provider and an identity user.
    /// </summary>
    public sealed class ExternalLoginInfo {
        /// <summary>
        /// Login Provider
        /// </summary>
        public string Provider { get; private set; }

        /// <summary>
        /// Identity User
        /// </summary>
        public string Key { get; private set; }

        /// <summary>
        /// Constructor 
        /// </summary>
        public ExternalLoginInfo(string provider, string key) {
            // An empty provider is rejected as if null, so Provider is never empty.
            if (String.IsNullOrEmpty(provider)) {
                throw new ArgumentNullException("provider");
            }
            // The same rule holds for the key.
            if (String.IsNullOrEmpty(key)) {
                throw new ArgumentNullException("key");
            }

            this.Provider = provider;
            this.Key = key;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        public override bool Equals(object that) {
            // Equality compares Provider and Key only, matching the fields hashed below.
            return Op.Equals(this, that, x => x.Provider, x => x.Key);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode() {
            // Must use the same fields as Equals so equal logins land in the same hash bucket.
            return Op.GetHashCode(this.Provider, this.Key);
        }
    }
}
