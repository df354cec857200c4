/*
 * Holds registration state that every controller shares, in static members set by Initialize.
 * Register forwards a key to the underlying Registration object. When the returned features
 * include VERIFY_ONLINE, it also checks a hash of the key with the remote registration service. If
 * the service does not report the key as valid, Register unregisters and returns the service's
 * verdict instead. The read-only properties query the stored registration again on every access.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using Pleasant.Extensions;
using Pleasant.Registration.Service.Client;

namespace Pleasant.Registration.Mvc
{
    public static class PleasantRegistrationMvc
    {
        public static string ProgramName { get; private set; }
        public static string PurchaseUrl { get; private set; }
        /// <summary>
        /// Set only by Initialize; every other member dereferences it, so calls made before
        /// Initialize fail.
        /// </summary>
        private static Registration Registration { get; set; }

        public static void Initialize(RegistrationConfig config, Registration registration)
        {
            Registration = registration;
            ProgramName = config.ProgramName;
            PurchaseUrl = config.PurchaseUrl;
        }

        public static RegistrationResult Register(string key, out string userInfo, out DateTimeOffset? registrationExpiry, out IList<string> registeredFeatures)
        {
            var result = Registration.Register(key, out userInfo, out registrationExpiry, out registeredFeatures);
            // This check runs whatever the local result was, provided the local call returned a
            // feature list that contains VERIFY_ONLINE.
            if (registeredFeatures != null && registeredFeatures.Contains("VERIFY_ONLINE"))
            {
                // The service address is the RegistrationServiceUrl setting; Mono's WCF has no message security.
                using (var client = new RegistrationServiceClient(new WSHttpBinding(SecurityMode.None), ConfigurationManager.AppSettings["RegistrationServiceUrl"]))
                {
                    // The service receives only a hash of the key, never the key itself.
                    var verify = client.Proxy.VerifyProductKey(Registration.GetRegistrationKeyHash(key));
                    if (verify.Type != Service.Contract.VerificationResultType.Valid)
                    {
                        // The mapped service verdict replaces the local result, and Unregister
                        // undoes the registration the local call made.
                        result = RegistrationServiceClient.VerificationResultToRegistrationResult(verify.Type);
                        Registration.Unregister();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Overload for callers that need only the result; the three out values are thrown away.
        /// </summary>
        public static RegistrationResult Register(string key)
        {
            string userInfo;
            DateTimeOffset? registrationExpiry;
            IList<string> registeredFeatures;
            return Register(key, out userInfo, out registrationExpiry, out registeredFeatures);
        }

        public static bool IsRegistered => Registration.IsRegistered();

        /// <summary>
        /// Each of these getters calls IsRegistered and keeps one of its three out values, so
        /// reading all three properties queries the registration three times.
        /// </summary>
        public static string UserInfo
        {
            get
            {
                string userInfo;
                DateTimeOffset? registrationExpiry;
                IList<string> registeredFeatures;
                Registration.IsRegistered(out userInfo, out registrationExpiry, out registeredFeatures);
                return userInfo;
            }
        }

        public static DateTimeOffset? RegistrationExpiry
        {
            get
            {
                string userInfo;
                DateTimeOffset? registrationExpiry;
                IList<string> registeredFeatures;
                Registration.IsRegistered(out userInfo, out registrationExpiry, out registeredFeatures);
                return registrationExpiry;
            }
        }


        public static IList<string> RegisteredFeatures
        {
            get
            {
                string userInfo;
                DateTimeOffset? registrationExpiry;
                IList<string> registeredFeatures;
                Registration.IsRegistered(out userInfo, out registrationExpiry, out registeredFeatures);
                return registeredFeatures;
            }
        }
    }
}
