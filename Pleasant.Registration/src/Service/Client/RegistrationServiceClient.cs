/*
 * A client for IRegistrationService that defaults to WSHttpBinding when only a URL is given, plus
 * a mapping from the service's verification results to local RegistrationResult values.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Pleasant.Registration.Service.Contract;
using Pleasant.Services;

namespace Pleasant.Registration.Service.Client
{
    public class RegistrationServiceClient : ServiceClient<IRegistrationService>
    {
        public const string OnlineVerificationEndpoint = "http://";

        public RegistrationServiceClient(Binding binding, String url)
            : base(binding, url)
        {
        }

        public RegistrationServiceClient(String url)
            : base(new WSHttpBinding(), url)
        {
        }

        public static RegistrationResult VerificationResultToRegistrationResult(VerificationResultType verificationResult)
        {
            // ApplicationExpired maps to RegistrationExpired, the name Registration uses for an
            // expired application, and any other unlisted value becomes InvalidKey.
            switch (verificationResult)
            {
                case VerificationResultType.ApplicationExpired:
                    return RegistrationResult.RegistrationExpired;
                case VerificationResultType.RegistrationKeyExpired:
                    return RegistrationResult.RegistrationKeyExpired;
                case VerificationResultType.Valid:
                    return RegistrationResult.Registered;
                default:
                    return RegistrationResult.InvalidKey;
            }
        }
    }
}
