/*
 * Manages the HTTP.sys SSL binding that ties the port of the configured BaseAddress to the
 * certificate CertificateHandler returns. Callers can check whether a binding exists or carries
 * that certificate's thumbprint, delete it, or create one on 0.0.0.0. Every method reads the port
 * afresh from app settings.
 */
namespace BelriZo.Service.Server
{
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Net;
    using System.Security.Cryptography.X509Certificates;
    using BelriZo.WindowsService;
    using CodePlex.Tools.HttpSysConfig;
    using System.ComponentModel;

    public class SslPortBindingHandler
    {
        /// <summary>
        /// Application ID stored with every binding BindPort creates.
        /// </summary>
        private static readonly Guid BelriZoSslAppId = new Guid("B1BD471A-D3EA-4125-B2E9-224CD1C24972");

        public static bool PortBindingIsValid()
        {
            // find the X509
            X509Certificate2 belrizoCertificate = CertificateHandler.FetchCertificate();

            if ( belrizoCertificate == null )
                return false;

            var endPoint = GetEndpointBaseAddress();
            var bindingConfig = GetPortBindingConfig(endPoint.Port);

            if (bindingConfig == null)
                return false;

            // The SslHash bytes become uppercase hex without separators, the form Thumbprint uses;
            // for example {0xAB, 0x01} gives AB-01 and then AB01. The comparison is
            // case-sensitive.
            var certificateHash = BitConverter.ToString(bindingConfig.SslHash).Replace("-", "");

            return certificateHash == belrizoCertificate.Thumbprint;
        }

        public static bool PortBindingExists()
        {
            var endPoint = GetEndpointBaseAddress();
            var bindingConfig = GetPortBindingConfig(endPoint.Port);
            return !(bindingConfig == null);
        }

        public static HttpConfigSslEntry GetPortBindingConfig(int port)
        {
            HttpConfigSsl httpSslBindings = HttpConfigSsl.GetHttpSslConfig();
            return httpSslBindings.Where(h => h.EndPoint.Port == port).OrderByDescending(h => IPAddress.Any.Equals(h.EndPoint.Address)).FirstOrDefault();
        }

        public static bool DeletePortBinding()
        {
            var httpSslConfig = GetPortBindingConfig(GetEndpointBaseAddress().Port);
            if (httpSslConfig != null)
            {
                httpSslConfig.Delete();
                return true;
            }
            return false;
        }

        public static void BindPort()
        {
            X509Certificate2 belrizoCertificate = CertificateHandler.FetchCertificate();
            var endpointBaseAddress = GetEndpointBaseAddress();

            // Without a certificate nothing is bound, and no error is raised.
            if (belrizoCertificate == null)
                return;

            IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse("0.0.0.0"), endpointBaseAddress.Port);
            HTTP_SERVICE_CONFIG_SSL_CLIENT_CERT_CHECK checkmodeFlags = 0;
            HTTP_SERVICE_CONFIG_SSL_FLAG flags = 0;

            var httpSslConfig = new HttpConfigSslEntry(endpoint, belrizoCertificate.Thumbprint, BelriZoSslAppId, "Root", checkmodeFlags, TimeSpan.Zero, TimeSpan.Zero, null, null, flags);

            try
            {
                httpSslConfig.Create();
            }
            catch ( System.ComponentModel.Win32Exception exception )
            {
                // Two known Win32 messages get a clearer wrapper exception that keeps the original
                // as the inner exception; any other error is rethrown with its stack intact.
                if (exception.Message == "Access is denied")
                    throw new Exception(exception.Message + " (do you have admin privileges?)",exception);

                if (exception.Message == "Cannot create a file when that file already exists")
                    throw new Exception( "SSL Certificate already created.", exception);

                throw;
            }
            
            

        }

        public static Uri GetEndpointBaseAddress()
        {
            // The Uri constructor throws if the BaseAddress setting is missing or is not a valid
            // absolute URI.
            return new Uri(ConfigurationManager.AppSettings["BaseAddress"]);
        }
    }
}
