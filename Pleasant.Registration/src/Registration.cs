/*
 * Issues and checks signed registration keys and keeps the accepted key in per-user, per-assembly
 * isolated storage. The static CreateRegistrationKey overloads sign a bundle of user info, two
 * expiry dates, an optional issue date and a feature list with a private key, then encode the
 * signature and the data into one string. VerifyRegistrationKey reads that layout back using the
 * public key given to the constructor. Register verifies a key, checks both expiry dates, saves
 * the key and raises StatusChanged, while IsRegistered and the UserInfo, RegistrationExpiry and
 * RegisteredFeatures getters re-read and re-verify the stored key on every call. A successful
 * IsRegistered arms a one-shot timer that raises StatusChanged once the application expiry day has
 * passed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Security.Policy;
using System.Timers;
using Pleasant.Conversion;
using Pleasant.Core;
using Pleasant.Extensions;
using Pleasant.Security;

namespace Pleasant.Registration
{
    public class Registration
    {
        /// <summary>
        /// A feature name constant for comparison with entries of RegisteredFeatures; this class
        /// itself never reads it.
        /// </summary>
        public const string OnlineVerificationFeature = "VERIFY_ONLINE";

        /// <summary>
        /// Ends every feature name in the signed feature string; VerifyRegistrationKey splits on it
        /// and drops empty pieces, so a feature name that itself contains a newline would come back
        /// as several features.
        /// </summary>
        private const char _featureSeparator = '\n';

        #region Fields
        /// <summary>
        /// Url evidence built from the application name; it selects the isolated store shared by
        /// GetStoredKeyFromFile, SaveRegistration and RemoveStoredKeyFile, so two instances with
        /// the same name and file name see the same stored key.
        /// </summary>
        private readonly object _AssemblyIdentity; 
        private readonly string _KeyFileName;
        /// <summary>
        /// Used only by VerifyRegistrationKey; a key passes only if it was signed with the matching
        /// private key passed to CreateRegistrationKey.
        /// </summary>
        private readonly string _PublicKeyXml;

        #endregion

        #region Events
        /// <summary>
        /// Raised after a successful Register, after Unregister, and when the expiry timer fires;
        /// the timer case arrives on a thread-pool thread, not on the caller's thread.
        /// </summary>
        public event EventHandler<RegistrationStatusChangedEventArgs> StatusChanged;
        #endregion

        /// <summary>
        /// The expiry timer is created here but not started; only a successful IsRegistered call
        /// arms it.
        /// </summary>
        public Registration(string applicationName, string keyFileName, string publicKeyXml)
        {
            _AssemblyIdentity = new Url(applicationName);
            _KeyFileName = keyFileName;
            _PublicKeyXml = publicKeyXml;

            // AutoReset false makes the timer fire at most once per Start; SetupExpiryTimer
            // restarts it each time IsRegistered succeeds.
            _AppExpiryTimer = new Timer { AutoReset = false };
            _AppExpiryTimer.Elapsed += AppExpiryTimer_Elapsed;
        }

        /// <summary>
        /// Creates the registration key.
        /// </summary>
        /// <param name="userInfo">The user info.</param>
        /// <param name="registrationExpiry">The registration expiry.</param>
        /// <param name="applicationExpiry">The application expiry.</param>
        /// <param name="privateKeyXml">The private key XML.</param>
        /// <returns></returns>
        public static string CreateRegistrationKey(string userInfo,
            DateTimeOffset registrationExpiry, DateTimeOffset applicationExpiry, string privateKeyXml)
        {
            // No issue date, so the key gets the four-field layout.
            return CreateRegistrationKey(userInfo, registrationExpiry, applicationExpiry, privateKeyXml, false);
        }

        /// <summary>
        /// Creates the registration key.
        /// </summary>
        /// <param name="userInfo">The user info.</param>
        /// <param name="registrationExpiry">The registration expiry.</param>
        /// <param name="applicationExpiry">The application expiry.</param>
        /// <param name="privateKeyXml">The private key XML.</param>
        /// <param name="includeIssueDate">if set to <c>true</c> [include issue date].</param>
        /// <returns></returns>
        public static string CreateRegistrationKey(string userInfo, 
            DateTimeOffset registrationExpiry, 
            DateTimeOffset applicationExpiry, 
            string privateKeyXml,
            bool includeIssueDate)
        {
            // An empty feature list signs an empty feature string.
            return CreateRegistrationKey(userInfo, registrationExpiry, applicationExpiry, privateKeyXml, new List<string>(), includeIssueDate);
        }

        /// <summary>
        /// Creates the registration key.
        /// </summary>
        /// <param name="userInfo">The user info.</param>
        /// <param name="registrationExpiry">The registration expiry.</param>
        /// <param name="applicationExpiry">The application expiry.</param>
        /// <param name="privateKeyXml">The private key XML.</param>
        /// <param name="registeredFeatures">The registered features.</param>
        /// <returns></returns>
        public static string CreateRegistrationKey(string userInfo,
            DateTimeOffset registrationExpiry, 
            DateTimeOffset applicationExpiry, 
            string privateKeyXml,
            IList<string> registeredFeatures)
        {
            return CreateRegistrationKey(userInfo, registrationExpiry, applicationExpiry, privateKeyXml, registeredFeatures, false);
        }

        /// <summary>
        /// Creates the registration key.
        /// </summary>
        /// <param name="userInfo">The user info.</param>
        /// <param name="registrationExpiry">The registration expiry.</param>
        /// <param name="applicationExpiry">The application expiry.</param>
        /// <param name="privateKeyXml">The private key XML.</param>
        /// <param name="registeredFeatures">The registered features.</param>
        /// <param name="includeIssueDate">if set to <c>true</c> [include issue date].</param>
        /// <returns></returns>
        public static string CreateRegistrationKey(string userInfo, 
            DateTimeOffset registrationExpiry, 
            DateTimeOffset applicationExpiry, 
            string privateKeyXml, 
            IList<string> registeredFeatures,
            bool includeIssueDate)
        {
            // The separator is appended after each entry, so {"A","B"} gives "A\nB\n" and an empty
            // list gives an empty string.
            string featuresString = "";

            foreach (string feature in registeredFeatures)
            {
                featuresString += feature + _featureSeparator;
            }

            byte[] regInfo;
            // The field order is fixed: user info, registration expiry, application expiry, then
            // either the issue date and the features (five fields) or just the features (four
            // fields). VerifyRegistrationKey tells the two layouts apart only by this field count,
            // so an added field would shift where it looks for the features.
            if (includeIssueDate)
            {
                // Dates use the invariant culture so that the verifier's DateTimeOffset.Parse,
                // also invariant, reads them back whatever the locale of either machine. The issue
                // date comes from the creating machine's clock and is not read back by
                // VerifyRegistrationKey.
                regInfo = new[]{
                    userInfo, 
                    registrationExpiry.ToString(CultureInfo.InvariantCulture),
                    applicationExpiry.ToString(CultureInfo.InvariantCulture),
                    DateTimeOffset.Now.ToString(CultureInfo.InvariantCulture),
                    featuresString
                }.Bundle();
            }
            else
            {
                regInfo = new[]{
                    userInfo, 
                    registrationExpiry.ToString(CultureInfo.InvariantCulture),
                    applicationExpiry.ToString(CultureInfo.InvariantCulture),
                    featuresString
                }.Bundle();
            }

            // The signature covers exactly these bundled info bytes, and the verifier checks it
            // against the same bytes, so changing any field invalidates the key.
            byte[] signature =
                AsymmetricEncryption.Sign(privateKeyXml,
                                          regInfo);
            // The signature must be element 0 and the info bundle element 1, because
            // VerifyRegistrationKey indexes the outer bundle in that order.
            var toObfuscate = new[]{ signature, regInfo}.Bundle();
            return Obfuscation.ObfuscateToString(toObfuscate);
        }

        /// <summary>
        /// Determines whether this instance is registered.
        /// </summary>
        /// <returns></returns>
        public bool IsRegistered()
        {
            string userInfo;
            DateTimeOffset? applicationExpiry;
            IList<string> registeredFeatures;
            var result = IsRegistered(out userInfo, out applicationExpiry, out registeredFeatures);
            // Only Registered gives true; an expired key, an invalid key or a missing key all give
            // false. Each call re-reads storage and may restart the expiry timer.
            return result == RegistrationResult.Registered;
        }

        /// <summary>
        /// Gets the user info.
        /// </summary>
        /// <value>The user info.</value>
        public string UserInfo
        {
            get
            {
                string userInfo;
                DateTimeOffset? applicationExpiry;
                IList<string> registeredFeatures;

                // Runs the full check only to get the user info. The value is still returned when
                // the result is not Registered, for example for an expired key, and it is null
                // when no key is stored.
                IsRegistered(out userInfo, out applicationExpiry, out registeredFeatures);
                return userInfo;
            }
        }

        /// <summary>
        /// Gets the application expiry date of the stored key.
        /// </summary>
        /// <value>The application expiry date.</value>
        public DateTimeOffset? RegistrationExpiry
        {
            get
            {
                string userInfo;
                DateTimeOffset? appExpiry;
                IList<string> registeredFeatures;

                // Returns the application expiry from the stored key, as the summary says; the
                // key's registration expiry is not exposed here. The value is null when no key is
                // stored or the key cannot be parsed.
                IsRegistered(out userInfo, out appExpiry, out registeredFeatures);
                return appExpiry;
            }
        }

        public IList<string> RegisteredFeatures
        {
            get
            {
                string userInfo;
                DateTimeOffset? appExpiry;
                IList<string> registeredFeatures;

                // An empty list when no key is stored or the key cannot be parsed; otherwise the
                // split feature names in signing order.
                IsRegistered(out userInfo, out appExpiry, out registeredFeatures);
                return registeredFeatures;
            }
        }

        /// <summary>
        /// Determines whether this instance is registered.
        /// If the app is registered, the registration info is also returned.
        /// </summary>
        /// <param name="userInfo">The user info.</param>
        /// <param name="applicationExpiry">The app expiry.</param>
        /// <returns></returns>
        public RegistrationResult IsRegistered(out string userInfo,
            out DateTimeOffset? applicationExpiry)
        {
            IList<string> conf;

            // Discards the feature list; the result and the other out values match the three-out
            // overload.
            return IsRegistered(out userInfo, out applicationExpiry, out conf);
        }

        /// <summary>
        /// Returns the whole stored text, or null only when the key file does not exist; other
        /// storage errors propagate. SaveRegistration writes with WriteLine, so the text read here
        /// ends with a line break.
        /// </summary>
        private string GetStoredKeyFromFile()
        {
            using (IsolatedStorageFile file = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null,
                _AssemblyIdentity))
            {
                IsolatedStorageFileStream fs;

                try
                {
                    fs = new IsolatedStorageFileStream(_KeyFileName, FileMode.Open, file);
                }
                catch (FileNotFoundException)
                {
                    return null;
                }

                // Closing the reader in finally also closes the underlying stream, so the file
                // handle is released even if reading fails.
                var sr = new StreamReader(fs);
                try
                {
                    string regKey = sr.ReadToEnd();
                    return regKey;
                }
                finally
                {
                    sr.Close();
                }
            }
        }

        private void RemoveStoredKeyFile()
        {
            using (IsolatedStorageFile file = IsolatedStorageFile.GetStore(
                IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null,
                _AssemblyIdentity))
            {
                // Uses the same store and file name as GetStoredKeyFromFile, so the next
                // IsRegistered finds no key and returns NotRegistered.
                file.DeleteFile(_KeyFileName);
            }
        }

        public string RegistrationKeyHash
        {
            get
            {
                // Hashes the stored text, including the line break saved with it, and returns null
                // when nothing is stored.
                string regKey = GetStoredKeyFromFile();
                if (string.IsNullOrEmpty(regKey) )
                    return null;

                return regKey.ToBytes().SHA1Base64String();
            }
        }

        /// <summary>
        /// Determines whether this instance is registered.
        /// If the app is registered, the registration info is also returned.
        /// </summary>
        /// <param name="userInfo">The user info.</param>
        /// <param name="applicationExpiry">The app expiry.</param>
        /// <param name="registeredFeatures">The registered features.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public RegistrationResult IsRegistered(out string userInfo,
            out DateTimeOffset? applicationExpiry,
            out IList<string> registeredFeatures)
        {
            // The outs get defaults first so that every early return leaves them defined: null
            // user info and expiry, and an empty feature list.
            applicationExpiry = null;
            userInfo = null;
            registeredFeatures = new List<string>();

            string regKey = GetStoredKeyFromFile();
            if (string.IsNullOrEmpty(regKey))
            {
                return RegistrationResult.NotRegistered;
            }

            DateTimeOffset? registrationExpiry;
            // Only the application expiry decides the result here. The registration expiry limits
            // when a key can be entered through Register, not how long a saved key keeps working.
            bool isValid = VerifyRegistrationKey(regKey, out userInfo, out registrationExpiry, out applicationExpiry, out registeredFeatures);
            if (isValid)
            {
                // An expiry at any time today still counts, because the local expiry instant is
                // compared with the start of today. A key expiring on day D is Registered through
                // all of day D and RegistrationExpired from D+1. The timer is armed only for a
                // registered key.
                if (applicationExpiry.Value.ToDtzLocal() >= Dtz.NowAndHere.StartOfDay)
                {
                    SetupExpiryTimer(applicationExpiry);
                    return RegistrationResult.Registered;
                }
                return RegistrationResult.RegistrationExpired;
            }
            // Parsing failed, or the signature did not match the public key.
            return RegistrationResult.InvalidKey;
        }

        /// <summary>
        /// Registers with the specified registration key.
        /// </summary>
        /// <param name="regKey">The reg key.</param>
        /// <returns></returns>
        public RegistrationResult Register(string regKey)
        {
            string userInfo;
            DateTimeOffset? registrationExpiry;

            // Discards the out values; the result and the side effects are those of the full
            // overload.
            return Register(regKey, out userInfo, out registrationExpiry);
        }

        /// <summary>
        /// Registers with the specified registration key.
        /// </summary>
        /// <param name="regKey">The reg key.</param>
        /// <param name="userInfo">The user info.</param>
        /// <param name="registrationExpiry">The registration expiry.</param>
        /// <returns></returns>
        public RegistrationResult Register(string regKey,
            out string userInfo,
            out DateTimeOffset? registrationExpiry)
        {
            IList<string> registeredFeatures;

            return Register(regKey, out userInfo, out registrationExpiry, out registeredFeatures);
        }

        /// <summary>
        /// Registers with the specified registration key.
        /// </summary>
        /// <param name="regKey">The reg key.</param>
        /// <param name="userInfo">The user info.</param>
        /// <param name="registeredFeatures">The registered features.</param>
        /// <returns></returns>
        public RegistrationResult Register(string regKey,
            out string userInfo,
            out DateTimeOffset? registrationExpiry,
            out IList<string> registeredFeatures)
        {
            DateTimeOffset? applicationExpiry;
            // The checks run in a fixed order and the first failure wins: signature, then
            // application expiry, then registration expiry. A key with both dates past therefore
            // reports RegistrationExpired, and no failure saves anything or raises an event.
            if (!VerifyRegistrationKey(regKey, out userInfo, out registrationExpiry, out applicationExpiry, out registeredFeatures))
            {
                return RegistrationResult.InvalidKey;
            }
            // Compares whole local days: an expiry on day D passes while today is D and fails from
            // D+1.
            if (applicationExpiry.Value.ToDtzLocal().StartOfDay < Dtz.NowAndHere.StartOfDay)
            {
                return RegistrationResult.RegistrationExpired;
            }

            // The registration expiry is the last day on which the key may be entered, and it is
            // checked only here, when the key is entered.
            if (registrationExpiry.Value.ToDtzLocal().StartOfDay < Dtz.NowAndHere.StartOfDay)
            {
                return RegistrationResult.RegistrationKeyExpired;
            }

            // Saving replaces any previously stored key; a storage failure becomes UnableToSaveKey
            // rather than an exception.
            if (!SaveRegistration(regKey))
            {
                return RegistrationResult.UnableToSaveKey;
            }

            // Raised only after the key is stored, so handlers that call IsRegistered see the new
            // key. Register does not arm the expiry timer itself; the next IsRegistered call does.
            OnStatusChanged(new RegistrationStatusChangedEventArgs(RegistrationStatusChangedType.Registered));
            return RegistrationResult.Registered;
        }

        /// <summary>
        /// Unregisters this instance.
        /// </summary>
        public void Unregister()
        {
            // If removing the file throws, the Unregistered event is not raised.
            RemoveStoredKeyFile();
            OnStatusChanged(new RegistrationStatusChangedEventArgs(RegistrationStatusChangedType.Unregistered));
        }

        public bool AppIsExpired(string regKey)
        {
            DateTimeOffset? expiryDate;
            DateTimeOffset? regExpiryDate;
            string userDetails;
            IList<string> regFeatures;
            
            // An invalid or unreadable key gives false here; only a verified key whose application
            // expiry day is before today counts as expired.
            if (VerifyRegistrationKey(regKey, out userDetails, out regExpiryDate, out expiryDate, out regFeatures))
            {
                if (expiryDate.Value.ToDtzLocal().StartOfDay < Dtz.NowAndHere.StartOfDay)
                {
                    return true;
                }
            }
            return false;
        }

        public bool RegIsExpired(string regKey)
        {
            DateTimeOffset? expiryDate;
            DateTimeOffset? regExpiryDate;
            string userDetails;
            IList<string> regFeatures;

            // Same rule as AppIsExpired, applied to the registration expiry instead.
            if (VerifyRegistrationKey(regKey, out userDetails, out regExpiryDate, out expiryDate, out regFeatures))
            {
                if (regExpiryDate.Value.ToDtzLocal().StartOfDay < Dtz.NowAndHere.StartOfDay)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Verifies the registration key.
        /// </summary>
        /// <param name="registrationKey">The registration key.</param>
        /// <param name="userInfo">The user info.</param>
        /// <param name="registrationExpiry">The registration expiry.</param>
        /// <param name="applicationExpiry">The application expiry.</param>
        /// <param name="registeredFeatures">The registered features.</param>
        /// <returns></returns>
        public bool VerifyRegistrationKey(string registrationKey, 
            out string userInfo,
            out DateTimeOffset? registrationExpiry,
            out DateTimeOffset? applicationExpiry,
            out IList<string> registeredFeatures)
        {
            try
            {
                // Decodes the string to bytes, then splits the outer bundle into the signature and
                // the signed info bytes. Any exception from decoding, unbundling, indexing or date
                // parsing lands in the catch and yields false.
                var t = Obfuscation.DeobfuscateToBytes(Base64Converter.FromBase64String(registrationKey, true)).Unbundle();
                byte[] signature = t[0];
                byte[] unobf = t[1];
                var regInfo = unobf.Unbundle();
                userInfo = regInfo[0].ToStringUTF8();
                // Parsed with the invariant culture to match how CreateRegistrationKey formatted
                // the dates.
                registrationExpiry = DateTimeOffset.Parse(regInfo[1].ToStringUTF8(), CultureInfo.InvariantCulture);
                applicationExpiry = DateTimeOffset.Parse(regInfo[2].ToStringUTF8(), CultureInfo.InvariantCulture);
                registeredFeatures = new List<string>();
                string rfString = string.Empty;
                // The field count picks the layout. Four fields put the features at index 3, and
                // five fields put them at index 4 after the issue date, which is not parsed. Any
                // other count leaves the feature list empty.
                if (regInfo.Length == 4)
                    rfString = regInfo[3].ToStringUTF8();
                else if (regInfo.Length == 5)
                    rfString = regInfo[4].ToStringUTF8();
                // RemoveEmptyEntries drops the empty piece after the trailing separator, so
                // "A\nB\n" yields two features.
                registeredFeatures = rfString.Split(new[] { _featureSeparator }, StringSplitOptions.RemoveEmptyEntries);

                // The out values are already filled from the parsed data at this point. Only the
                // return value says whether the signature over the info bytes matches the public
                // key.
                return AsymmetricEncryption.Verify(_PublicKeyXml,
                    signature,
                    unobf);
            }
            catch
            {
                // Any failure resets all outs to the same defaults IsRegistered starts from.
                userInfo = null;
                registrationExpiry = null;
                applicationExpiry = null;
                registeredFeatures = new List<string>();
                return false;
            }
        }

        /// <summary>
        /// Overwrites any existing key file and reports any exception as false. WriteLine appends a
        /// line break, which GetStoredKeyFromFile reads back as part of the key.
        /// </summary>
        [SuppressMessage("Pleasant.Code", "PLSR506:CatchMustContainAtLeastOneStatement")]
        protected bool SaveRegistration(string regKey)
        {
            try
            {
                using (var file = IsolatedStorageFile.GetStore(
                    IsolatedStorageScope.User | IsolatedStorageScope.Assembly, null, _AssemblyIdentity))
                {
                    var fs = new IsolatedStorageFileStream(_KeyFileName, FileMode.Create, file);
                    var sw = new StreamWriter(fs);
                    sw.WriteLine(regKey);
                    // Closing the writer flushes it and closes the stream before the store is
                    // disposed.
                    sw.Close();
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string GetRegistrationKeyHash(string regKey)
        {
            // Hashes the bytes decoded from the base64 key text rather than the text itself.
            return Base64Converter.FromBase64String(regKey, true).SHA1Base64String();
        }

        #region Expiry Timer

        /// <summary>
        /// One-shot timer armed by SetupExpiryTimer; its Elapsed handler raises
        /// ApplicationLicenseExpired.
        /// </summary>
        private readonly Timer _AppExpiryTimer;

        private void SetupExpiryTimer(DateTimeOffset? applicationExpiry)
        {
            if (applicationExpiry.HasValue)
            {
                // Stopping first discards any earlier schedule, since every successful
                // IsRegistered call re-arms the timer.
                _AppExpiryTimer.Stop();
                // Fires at the start of the day after the expiry day, the first moment
                // IsRegistered would report RegistrationExpired. An expiry at noon on day D
                // schedules midnight at the start of D+1.
                var expiryTime = applicationExpiry.Value.ToDtzLocal().StartOfDay.AddCalendarDays(1);
                double timeToExpiry = (expiryTime - Dtz.NowAndHere).TotalMilliseconds;
                // A non-positive span means the moment has passed and nothing is scheduled. An
                // expiry beyond the interval limit also leaves the timer stopped until a later
                // IsRegistered call brings it within range.
                if (timeToExpiry > 0)
                {
                    // Interval has a maximum value of ~24 days (int.MaxValue)
                    if (timeToExpiry <= int.MaxValue)
                    {
                        _AppExpiryTimer.Interval = timeToExpiry;
                        _AppExpiryTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread because the timer has no synchronizing object, so handlers
        /// that touch UI must marshal the call themselves.
        /// </summary>
        private void AppExpiryTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            OnStatusChanged(new RegistrationStatusChangedEventArgs(RegistrationStatusChangedType.ApplicationLicenseExpired));
        }
        #endregion

        /// <summary>
        /// Raises the <see cref="E:StatusChanged"/> event.
        /// </summary>
        /// <param name="eventArgs">The <see cref="RegistrationStatusChangedEventArgs"/> instance containing the event data.</param>
        protected void OnStatusChanged(RegistrationStatusChangedEventArgs eventArgs)
        {
            // The delegate is copied first so that a handler removed on another thread cannot make
            // it null between the check and the call.
            var eventHandler = StatusChanged;
            if (eventHandler != null)
                eventHandler(this, eventArgs);
        }
    }
}
