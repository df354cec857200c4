using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Pleasant.Extensions;
using Pleasant.Core;

namespace Pleasant.Security
{
    /// <summary>
    /// Creates registration key bundles and registration key signatures.
    /// </summary>
    /// <example><code><![CDATA[
    /// var pkxml = AsymmetricEncryption.NewContainer(false);
    /// //We would usually keep the pkxml private so the user cannot create their own registration bundles
    /// //For this example we can keep it private and accessible and still generate a registration bundle.
    /// var tinyRegistration = new TinyRegistration(pkxml);
    /// 
    /// //You could use any information here, it could be an email address, a product name
    /// //product version, order number or name.
    /// var userInfo = @"{ ""Email"": ""mail@example.com"", ""Group"": ""Designers"" }";
    /// string registrationKeyBundle = tinyRegistration.CreateRegistrationKeyBundle(userInfo);
    /// string registrationKeySignature = tinyRegistration.CreateRegistrationKeySignature(userInfo);
    /// //Give the user both the registrationKeyBundle and the corresponding registrationKeySignature
    /// //Now in your application
    /// var registrationKeyBundleProvidedByUser = registrationKeyBundle;
    /// var registrationKeySignatureProvidedByUser = registrationKeySignature;
    /// 
    /// if (tinyRegistration.VerifyRegistrationKeyBundle(registrationKeyBundleProvidedByUser))
    /// {
    ///     //Do something...
    ///     var actualUserInfo = tinyRegistration.GetUserInfoFromRegistrationKeyBundle(registrationKeyBundle);
    /// }
    /// 
    /// if (tinyRegistration.VerifyRegistrationKeySignature(registrationKeySignatureProvidedByUser, userInfo))
    /// {
    ///     //Do something...
    /// }
    /// ]]></code></example>
    public class TinyRegistration
    {
        #region Private Vars
        
        /// <summary>
        /// Holds whichever key XML was passed in: a private key is needed to create keys, a public
        /// key is enough to verify them.
        /// </summary>
        private string _KeyXml;
        #endregion
        
        #region Constructors
        /// <summary>
        /// Initializes the license key pair with an existing private/public key pair
        /// </summary>
        /// <param name="privateOrPublicKeyXml">
        /// The private (for key generation) or public (for key validation) key to use.
        /// </param>
        public TinyRegistration(string privateOrPublicKeyXml)
        {
            _KeyXml = privateOrPublicKeyXml;
        }
        #endregion
        
        #region TinyRegistrationKeyBundle
        /// <summary>
        /// Creates a registration key bundle that is kinda like a License but not really.
        /// </summary>
        /// <param name="userInfo">Information about the user</param>
        /// <returns>A registration key Bundle (a bunch of stuff bundled together)</returns>
        public string CreateRegistrationKeyBundle(string userInfo)
        {
            //Pass in a username, product name,service pack level number, customer details, expiry dates,whatever.
            //So here you have all the registration key stuff in one bundle.
            //Give the user the registration key.
            
            var userInfoBytes = userInfo.ToBytes();
            // The signature is made over the raw user info bytes, so verification must use exactly
            // the same bytes, not a re-encoded form.
            var shortRegistrationBytes = AsymmetricEncryption.SignShort(_KeyXml, userInfoBytes);
            // Order matters: the signature goes first and the user info second, and the verify and
            // read methods rely on indexes 0 and 1.
            var bundle = Bundler.Bundle(shortRegistrationBytes, userInfoBytes);
            // The bundle is turned into a typeable form with the same setting used for signatures;
            // Dehumanize must reverse this exactly before unbundling.
            var bundleAlgorithmC = Humanizer.HumanizeAlgorithmC(bundle, 7);
            return bundleAlgorithmC;
        }
        /// <summary>
        /// VerifyRegistrationKeyBundle.
        /// </summary>
        /// <param name="registrationKeyBundle">from the user.</param>
        /// <returns>Was it fine?</returns>
        public bool VerifyRegistrationKeyBundle(string registrationKeyBundle)
        {
            // Any failure while decoding, unbundling or verifying, such as a garbled key or a
            // missing part, gives false rather than an exception.
            try
            {
                //We got a bunch of stuff back from the user which includes the signature and the user info.
                //This is verified using the public key, so it will fail if the bundle has been tampered with!
                var bundleAlgorithmC = Humanizer.DehumanizeAlgorithmC(registrationKeyBundle);
                // A bundle not built by CreateRegistrationKeyBundle may hold fewer than two parts;
                // indexing then throws and the catch gives false.
                var bundleArray = Bundler.Unbundle(bundleAlgorithmC);
                var shortRegistrationBytes = bundleArray[0];
                var userInfoBytes = bundleArray[1];
    
                //If it was tampered with, then the verify will fail.
                return AsymmetricEncryption.VerifyShort(_KeyXml, shortRegistrationBytes, userInfoBytes);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Reads the user info without checking the signature and without catching errors; call
        /// VerifyRegistrationKeyBundle first to trust the result.
        /// </summary>
        public string GetUserInfoFromRegistrationKeyBundle(string registrationKeyBundle)
        {
            var bundleAlgorithmC = Humanizer.DehumanizeAlgorithmC(registrationKeyBundle);
            var bundleArray = Bundler.Unbundle(bundleAlgorithmC);
            var userInfoBytes = bundleArray[1];
            // The bytes come back as UTF-8, so the text comes out unchanged only if ToBytes
            // encoded it as UTF-8.
            var userInfo = userInfoBytes.ToStringUTF8();
            return userInfo;
        }
        #endregion
        #region TinyRegistrationKeySignature
        /// <summary>
        /// Create a registration key signature that is much smaller than a full Bundle.
        /// </summary>
        /// <param name="userInfo">A user friendly string including info about the user.</param>
        /// <returns>A Tiny Registration Key signature.</returns>
        public string CreateRegistrationKeySignature(string userInfo)
        {
            // The user does not get the user info with this signature, so the verifier must supply
            // the exact same userInfo string again.
            var userInfoBytes = userInfo.ToBytes();
            var humanizedSignature = Humanizer.HumanizeAlgorithmC(
                AsymmetricEncryption.SignShort(_KeyXml, userInfoBytes), 7);
            return humanizedSignature;
        }
        /// <summary>
        /// Verify a user info and signature based off a public key.
        /// </summary>
        /// <param name="registrationKeySignature">The signature.</param>
        /// <param name="userInfo">A user friendly string including info about the user.</param>
        /// <returns>Was it fine?</returns>
        public bool VerifyRegistrationKeySignature(string registrationKeySignature, string userInfo)
        {
            try
            {
                // A malformed signature string throws here or in VerifyShort, and the catch turns
                // that into false.
                var signatureBytes = Humanizer.DehumanizeAlgorithmC(registrationKeySignature);
                // Any change to userInfo, even in case or spacing, gives different bytes, so the
                // check fails.
                var userInfoBytes = userInfo.ToBytes();
                return AsymmetricEncryption.VerifyShort(_KeyXml, signatureBytes, userInfoBytes);
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
