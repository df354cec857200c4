using System;
using Pleasant.Extensions;
using Pleasant.Core;
using System.Globalization;
using System.Text;

namespace Pleasant.Security
{
    /// <summary>
    /// A tiny user registration object for small paste-in keys.
    /// </summary>
    /// <example>
    /// string privateKeyXml, publicKeyXml;
    /// AsymmetricEncryption.GenerateShortKeys(out privateKeyXml, out publicKeyXml); // Do this once, store the private key secretly and the public key in the client source code.
    /// TinyRegistration reg = new TinyRegistration(privateKeyXml, publicKeyXml); // Instantiate this tiny registration object with the both the private and public keys.
    /// 
    /// string regKey = reg.CreateRegistrationKeySignature(userInfo, applicationExpiry); // Create a new registration key with some user info, like name and email.
    /// bool isValidRegistrationKey = reg.VerifyRegistrationKeySignature(regKey, userInfo); // Check the registration key against user info.
    /// </example>
    public class TinyRegistration
    {
        private readonly string _PrivateKeyXml;
        private readonly string _PublicKeyXml;

        /// <summary>
        /// Instantiates a tiny registration object.
        /// </summary>
        /// <param name="privateKeyXml">The asymmetric-encryption private key XML output.</param>
        /// <param name="publicKeyXml">The asymmetric-encryption public key XML output.</param>
        public TinyRegistration(string privateKeyXml, string publicKeyXml)
        {
            _PrivateKeyXml = privateKeyXml; _PublicKeyXml = publicKeyXml;
        }

        /// <summary>
        /// Uses this object's private key to create a short, easy-to-use registration key.
        /// </summary>
        /// <returns>Registration key.</returns>
        public string CreateRegistrationKeySignature(string userInfo, DateTimeOffset applicationExpiry)
        {
            var signature = AsymmetricEncryption.SignShort(_PrivateKeyXml,
                Encoding.UTF8.GetBytes(userInfo + applicationExpiry.ToString(CultureInfo.InvariantCulture)));
            // The date goes in unsigned, first in the bundle, and the signature second.
            // Verification rebuilds the signed bytes from the user info that is supplied.
            return Obfuscation.ObfuscateToBytes(Bundler.Bundle(Encoding.UTF8.GetBytes(applicationExpiry.ToString(CultureInfo.InvariantCulture)), signature)).Humanize();
        }

        /// <summary>
        /// Checks a registration key against user info.
        /// </summary>
        /// <returns>True if the registration key is valid.</returns>
        public bool VerifyRegistrationKeySignature(string registrationKey, string userInfo)
        {
            // Unlike Registration, this does not catch errors. A malformed or wrongly typed key
            // throws instead of returning false.
            var registrationPackage = Obfuscation.DeobfuscateToBytes(registrationKey.Dehumanize());
            var signedRegistrationPackage = Bundler.Unbundle(registrationPackage);
            var date = signedRegistrationPackage[0];
            var signature = signedRegistrationPackage[1];
            // Must rebuild exactly the bytes signed in CreateRegistrationKeySignature: user info
            // immediately followed by the invariant-culture date text.
            var signedData = Encoding.UTF8.GetBytes(userInfo + date.ToStringUTF8());
            return AsymmetricEncryption.VerifyShort(_PublicKeyXml, signature, signedData);
        }

        /// <summary>
        /// Gets the registration expiry from a registration key.
        /// </summary>
        /// <returns>Registration expiry date.</returns>
        public DateTimeOffset GetAppExpiry(string registrationKey)
        {
            var registrationPackage = Obfuscation.DeobfuscateToBytes(registrationKey.Dehumanize());
            var signedRegistrationPackage = Bundler.Unbundle(registrationPackage);
            var date = signedRegistrationPackage[0];
            // The date is read without checking the signature, so it is only trustworthy after
            // VerifyRegistrationKeySignature succeeds.
            return DateTimeOffset.Parse(date.ToStringUTF8(), CultureInfo.InvariantCulture);
        }
    }
}
