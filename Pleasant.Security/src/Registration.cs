using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Policy;
using Pleasant.Core;
using Pleasant.Extensions;

namespace Pleasant.Security
{
    /// <summary>
    /// Registration management class.  An advanced form of TinyRegistration.
    /// </summary>
    public class Registration
    {
        /// <summary>
        /// Feature codes are joined with this separator, so a feature code must not itself contain
        /// a newline.
        /// </summary>
        private const char _featureSeparator = '\n'; //newline
        private readonly object _AssemblyIdentity;
        private readonly string _KeyFileName;
        private readonly string _PublicKeyXml;

        /// <summary>
        /// Instantiate a registration manager.
        /// </summary>
        /// <example>
        /// string privateKeyXml, publicKeyXml;
        /// AsymmetricEncryption.GenerateKeys(out privateKeyXml, out publicKeyXml); // Do this once, store the private key secretly and the public key in the client source code.
        /// Registration reg = new Registration("Example.App.1.0.0.0", "example.reg", publicKeyXml); // Instantiate this object with the "example.app.1.0.0.0" URL and public key.
        /// 
        /// var regExpiry = new DateTimeOffset(2011, 06, 27, 0, 0, 0, new TimeSpan(0)); // The date to expire the registration key.
        /// string regKey = Registration.CreateRegistrationKey(userInfo, regExpiry, appExpiry, privateKeyXml, featureList); // Create a new registration key, with or without feature codes.
        /// RegistrationResult result = reg.Register(regKey);
        /// </example>
        public Registration(string applicationName, string keyFileName, string publicKeyXml)
        {
            // The application name is wrapped as a Url and used as the isolated storage identity,
            // so keys are stored per user and per application name.
            _AssemblyIdentity = new Url(applicationName);
            _KeyFileName = keyFileName;
            _PublicKeyXml = publicKeyXml;
        }

        /// <summary>
        /// Creates a registration key compatible with this registration class.
        /// </summary>
        /// <param name="userInfo">Name, email, company, or any other information you deem relevant to your context.</param>
        /// <param name="privateKeyXml">The asymmetric-encryption private key XML output.</param>
        /// <returns>Registration key.</returns>
        public static string CreateRegistrationKey(string userInfo, DateTimeOffset registrationExpiry, DateTimeOffset applicationExpiry, string privateKeyXml)
        {
            // The signed payload is the bundled user info and both dates in invariant culture.
            // VerifyRegistrationKey reads the fields back by position, so the order user, key
            // expiry, app expiry must not change.
            var userInfoAndExpiry =
                Bundler.Bundle(userInfo,
                    registrationExpiry.ToString(CultureInfo.InvariantCulture),
                    applicationExpiry.ToString(CultureInfo.InvariantCulture));
            var signature = AsymmetricEncryption.Sign(privateKeyXml, userInfoAndExpiry);
            // The signature is bundled first and the signed data second, then the whole thing is
            // AES-wrapped and Base64-encoded.
            return Obfuscation.ObfuscateToString(Bundler.Bundle(signature, userInfoAndExpiry));
        }

        /// <summary>
        /// Creates a registration key compatible with this registration class.
        /// </summary>
        /// <param name="userInfo">Name, email, company, or any other information you deem relevant to your context.</param>
        /// <param name="privateKeyXml">The asymmetric-encryption private key XML output.</param>
        /// <param name="registeredFeatures">Feature codes that this registration key will grant the user access to.</param>
        /// <returns>Registration key.</returns>
        public static string CreateRegistrationKey(string userInfo, DateTimeOffset registrationExpiry, DateTimeOffset applicationExpiry, string privateKeyXml, IList<string> registeredFeatures)
        {
            var features = "";
            // Every feature gets a trailing separator, so ["A","B"] becomes "A\nB\n". When split
            // on the reading side this gives an empty last entry, and an empty list yields a
            // fourth field holding an empty string.
            foreach (var feature in registeredFeatures)
            {
                features += feature + _featureSeparator;
            }

            var userInfoAndExpiry =
                Bundler.Bundle(userInfo,
                    registrationExpiry.ToString(CultureInfo.InvariantCulture),
                    applicationExpiry.ToString(CultureInfo.InvariantCulture), features);
            var signature = AsymmetricEncryption.Sign(privateKeyXml, userInfoAndExpiry);
            return Obfuscation.ObfuscateToString(Bundler.Bundle(signature, userInfoAndExpiry));
        }

        /// <summary>
        /// Check the stored registration key against the public key.
        /// </summary>
        /// <returns>True if registered.</returns>
        public bool IsRegistered()
        {
            string userInfo;
            DateTimeOffset? applicationExpiry;
            return RegistrationResult.Registered == IsRegistered(out userInfo, out applicationExpiry);
        }

        /// <summary>
        /// Check the stored registration key against the public key.
        /// </summary>
        /// <param name="userInfo">The user info stored with the registration to your application.</param>
        /// <param name="applicationExpiry">The application expiry date stored with the registration to your application.</param>
        /// <returns>A registration result enum with reasons why registration failed.</returns>
        public RegistrationResult IsRegistered(out string userInfo, out DateTimeOffset? applicationExpiry)
        {
            IList<string> registeredFeatures;
            return IsRegistered(out userInfo, out applicationExpiry, out registeredFeatures);
        }

        private string GetStoredKeyFromFile()
        {
            IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
            try
            {
                IsolatedStorageFileStream storeStream;
                try
                {
                    storeStream = new IsolatedStorageFileStream(_KeyFileName, FileMode.Open, storeFile);
                }
                catch (FileNotFoundException)
                {
                    // Null here means no key file, and callers treat null or empty as not
                    // registered.
                    return null;
                }
                StreamReader reader = new StreamReader(storeStream);
                try
                {
                    // The whole file is returned, including the newline that WriteLine added after
                    // the key.
                    return reader.ReadToEnd();
                }
                finally
                {
                    reader.Close();
                }
            }
            finally
            {
                storeFile.Close();
                storeFile.Dispose();
            }
        }

        private void RemoveStoredKeyFile()
        {
            IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
            try
            {
                // DeleteFile throws when the file does not exist, so Unregister with no stored key
                // raises an exception.
                storeFile.DeleteFile(_KeyFileName);
            }
            finally
            {
                storeFile.Close();
                storeFile.Dispose();
            }
        }

        /// <summary>
        /// The SHA-1 hex hash-string of the currently-stored registration key, if any.  Returns null if no stored key found.
        /// </summary>
        public string RegistrationKeyHash
        {
            get
            {
                var regkey = GetStoredKeyFromFile();
                if (String.IsNullOrEmpty(regkey))
                    return null;

                // The hash covers the file contents as stored, including the trailing newline, so
                // it differs from a hash of the bare key string.
                return Hashing.SHA1String(regkey.ToBytes());
            }
        }

        /// <summary>
        /// Check the stored registration key against the public key.
        /// </summary>
        /// <param name="userInfo">The user info stored with the registration to your application.</param>
        /// <param name="applicationExpiry">The application expiry date stored with the registration to your application.</param>
        /// <param name="registeredFeatures">Containing any features associated with this registration to your application. Check these here for granting access to restricted functions.</param>
        /// <returns>A registration result enum with reasons why registration failed.</returns>
        public RegistrationResult IsRegistered(out string userInfo, out DateTimeOffset? applicationExpiry, out IList<string> registeredFeatures)
        {
            applicationExpiry = null;
            userInfo = null;
            // The out values are set before any early return, so callers always get a non-null
            // feature list.
            registeredFeatures = new List<string>();

            var regKey = GetStoredKeyFromFile();
            if (string.IsNullOrEmpty(regKey))
                return RegistrationResult.NotRegistered;

            DateTimeOffset? registrationExpiry;
            // The stored text still has its trailing newline, and verification must tolerate it.
            // Any failure to parse or verify gives InvalidKey.
            if (VerifyRegistrationKey(regKey, out userInfo, out registrationExpiry, out applicationExpiry, out registeredFeatures))
            {
                // Only the application expiry is checked for a stored key. The key's own
                // registration expiry is checked only when registering. Comparison is at day
                // precision, so the expiry day itself still counts as registered.
                if (applicationExpiry.Value.LocalOffsetWithDayPrecision() >= DateTimeOffset.Now.LocalOffsetWithDayPrecision())
                    return RegistrationResult.Registered;
                else
                    return RegistrationResult.RegistrationExpired;
            }
            return RegistrationResult.InvalidKey;
        }

        /// <summary>
        /// Register by checking a stored registration key against the public key.
        /// </summary>
        /// <param name="regKey">The registration key.</param>
        /// <returns>Registration outcome.</returns>
        /// <example>
        /// As part of a registration dialog, you would take several values, like a user name, phone, and email string and
        /// use them to check against a provided registration key, all of which you would email, mail, or otherwise securely
        /// send to your users so they may register and unlock the full version of your software.
        /// </example>
        public RegistrationResult Register(string regKey)
        {
            string userInfo;
            DateTimeOffset? registrationExpiry;
            return Register(regKey, out userInfo, out registrationExpiry);
        }

        /// <summary>
        /// Register by checking a user info string and registration key against the public key.
        /// </summary>
        /// <param name="regKey">The registration key.</param>
        /// <param name="userInfo">The user info stored with the registration key.</param>
        /// <param name="registrationExpiry">The registration expiry date.</param>
        /// <returns>Registration outcome.</returns>
        /// <example>
        /// As part of a registration dialog, you would take several values, like a user name, phone, and email string and
        /// use them to check against a provided registration key, all of which you would email, mail, or otherwise securely
        /// send to your users so they may register and unlock the full version of your software.
        /// </example>
        public RegistrationResult Register(string regKey, out string userInfo, out DateTimeOffset? registrationExpiry)
        {
            IList<string> registeredFeatures;
            return Register(regKey, out userInfo, out registrationExpiry, out registeredFeatures);
        }

        /// <summary>
        /// Register by checking a user info string and registration key against the public key.
        /// </summary>
        /// <param name="regKey">The registration key.</param>
        /// <param name="userInfo">The user info stored with the registration key.</param>
        /// <param name="registrationExpiry">The registration expiry date.</param>
        /// <param name="registeredFeatures">Include any features associated with the registration to the application,
        /// check for presence of these to unlock features on the client application.</param>
        /// <returns>Registration outcome.</returns>
        /// <example>
        /// As part of a registration dialog, you would take several values, like a user name, phone, and email string and
        /// use them to check against a provided registration key, all of which you would email, mail, or otherwise securely
        /// send to your users so they may register and unlock the full version of your software.
        /// </example>
        public RegistrationResult Register(string regKey, out string userInfo, out DateTimeOffset? registrationExpiry, out IList<string> registeredFeatures)
        {
            DateTimeOffset? applicationExpiry;
            // VerifyRegistrationKey swallows every exception and returns false, so malformed input
            // is reported as InvalidKey and never throws.
            if (!VerifyRegistrationKey(regKey, out userInfo, out registrationExpiry, out applicationExpiry, out registeredFeatures))
                return RegistrationResult.InvalidKey;
            // Application expiry is checked before key expiry, so a key with both dates past
            // reports RegistrationExpired.
            if (applicationExpiry.Value.LocalOffsetWithDayPrecision() < DateTimeOffset.Now.LocalOffsetWithDayPrecision())
                return RegistrationResult.RegistrationExpired;
            if (registrationExpiry.Value.LocalOffsetWithDayPrecision() < DateTimeOffset.Now.LocalOffsetWithDayPrecision())
                return RegistrationResult.RegistrationKeyExpired;
            // A key is only written after it passes the signature check and both date checks, so a
            // rejected key never overwrites a working stored key.
            if (!SaveRegistration(regKey))
                return RegistrationResult.UnableToSaveKey;
            return RegistrationResult.Registered;
        }

        /// <summary>
        /// Removes the stored registration key.  Do not present regkeys here.
        /// </summary>
        public void Unregister()
        {
            RemoveStoredKeyFile();
        }

        /// <summary>
        /// Checks a registration key against the application expiration date.
        /// </summary>
        /// <returns>True if the registration key is valid and the application expiration date has passed.</returns>
        public bool AppIsExpired(string regKey)
        {
            string userInfo;
            DateTimeOffset? registrationExpiry;
            DateTimeOffset? applicationExpiry;
            IList<string> registeredFeatures;
            if (VerifyRegistrationKey(regKey, out userInfo, out registrationExpiry, out applicationExpiry, out registeredFeatures)
                && applicationExpiry.Value.LocalOffsetWithDayPrecision() < DateTimeOffset.Now.LocalOffsetWithDayPrecision())
                return true;
            return false;
        }

        /// <summary>
        /// Checks a registration key against the registration key's expiration date.
        /// </summary>
        /// <returns>True if the registration key has expired.</returns>
        public bool RegIsExpired(string regKey)
        {
            string userInfo;
            DateTimeOffset? registrationExpiry;
            DateTimeOffset? applicationExpiry;
            IList<string> registeredFeatures;
            if (VerifyRegistrationKey(regKey, out userInfo, out registrationExpiry, out applicationExpiry, out registeredFeatures)
                && registrationExpiry.Value.LocalOffsetWithDayPrecision() < DateTimeOffset.Now.LocalOffsetWithDayPrecision())
                return true;
            return false;
        }

        /// <summary>
        /// Check a registration key against the public key.
        /// </summary>
        /// <param name="userInfo">Containing the user name, email, or company string stored with the registration key.</param>
        /// <param name="registrationExpiry">Containing the registration key expiration date.</param>
        /// <param name="applicationExpiry">Containing the application expiration date.</param>
        /// <param name="registeredFeatures">Containing any features associated with this registration to your application. Check these here for granting access to restricted functions.</param>
        /// <returns>True if the registration key is valid.</returns>
        public bool VerifyRegistrationKey(string registrationKey, out string userInfo,
            out DateTimeOffset? registrationExpiry, out DateTimeOffset? applicationExpiry, out IList<string> registeredFeatures)
        {
            try
            {
                var registrationPackage = Obfuscation.DeobfuscateToBytes(CoreConvert.FromBase64String(registrationKey, true));
                var signedRegistrationPackage = Bundler.Unbundle(registrationPackage);
                var signature = signedRegistrationPackage[0];
                var signedData = signedRegistrationPackage[1];
                // Three fields are expected, or four when feature codes are included. A bundle
                // with fewer fields throws on indexing and ends up as false.
                var userInfoAndExpiry = Bundler.Unbundle(signedData);
                userInfo = userInfoAndExpiry[0].ToStringUTF8();
                registrationExpiry = DateTimeOffset.Parse(userInfoAndExpiry[1].ToStringUTF8(), CultureInfo.InvariantCulture);
                applicationExpiry = DateTimeOffset.Parse(userInfoAndExpiry[2].ToStringUTF8(), CultureInfo.InvariantCulture);
                registeredFeatures = new List<string>();
                if (userInfoAndExpiry.Length == 4)
                {
                    var features = userInfoAndExpiry[3].ToStringUTF8();
                    // Split keeps the empty entry left by the trailing separator, so the list may
                    // end with "".
                    registeredFeatures = features.Split(_featureSeparator);
                }

                // The fields above are parsed before the signature is checked, so the out values
                // are filled in even when this returns false.
                return AsymmetricEncryption.Verify(_PublicKeyXml, signature, signedData);
            }
            catch
            {
                userInfo = null;
                registrationExpiry = null;
                applicationExpiry = null;
                registeredFeatures = new List<string>();
                return false;
            }
        }

        /// <summary>
        /// Saves a user info string and registration key for the application.
        /// </summary>
        protected bool SaveRegistration(string regKey)
        {
            try
            {
                IsolatedStorageFile storeFile = IsolatedStorageFile.GetStore(IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity);
                IsolatedStorageFileStream storeStream = new IsolatedStorageFileStream(_KeyFileName, FileMode.Create, storeFile);
                StreamWriter writer = new StreamWriter(storeStream);
                // WriteLine adds a line terminator after the key, which later appears in
                // GetStoredKeyFromFile's result.
                writer.WriteLine(regKey);
                writer.Close();
                storeFile.Close();
                storeFile.Dispose();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
