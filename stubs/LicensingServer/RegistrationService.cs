// Stand-in for the online registration check (016's IRegistrationService), which can't be had:
// every product key hash it is asked about is unknown to it, so it answers InvalidKey, and it
// takes no new product keys.
using System;
using System.ServiceModel;
using Pleasant.Registration.Service.Contract;

namespace LicensingServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public sealed class RegistrationService : IRegistrationService
    {
        public VerificationResult VerifyProductKey(string keyHash)
        {
            return new VerificationResult
            {
                Type = VerificationResultType.InvalidKey,
                Message = "The product key " + keyHash + " is not known to this registration service."
            };
        }

        public void AddProductKey(ProductKey key)
        {
            throw new FaultException("This registration service takes no product keys.");
        }

        /// <summary>
        /// Hosts the service at url. Mono's WCF has no message security, so the binding is
        /// WSHttpBinding without security.
        /// </summary>
        public static ServiceHost Host(string url)
        {
            var host = new ServiceHost(new RegistrationService(), new Uri(url));
            host.AddServiceEndpoint(typeof(IRegistrationService), new WSHttpBinding(SecurityMode.None), "");
            host.Open();
            return host;
        }
    }
}
