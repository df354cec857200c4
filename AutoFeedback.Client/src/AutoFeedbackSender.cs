/*
 * Sends feedback records to a remote WCF service in the background, after a settings check.
 * SendFeatureUsage and SendLogMessage build FeatureUsage or Error records from the assembly name,
 * version and user identifier, then hand them to Send. Send starts a task that gets a session key
 * from the service, signs it with the RSA key XML, and sends the key, the signature and the record
 * together. Errors in that task go to the logger. While the logger runs, a thread-static flag
 * makes Send return at once, so a sender wired in as the log sink does not loop.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading.Tasks;
using AutoFeedback.Contract;
using AutoFeedback.Contract.Data;
using Pleasant.EnvironmentInfo;
using Pleasant.Logging;
using Pleasant.Security;

namespace AutoFeedback.Client
{
    public class AutoFeedbackSender
    {
        private const string PrivateKeyXml = "YOUR_RSA_PRIVATE_KEY_XML";

        private readonly IVersionInfoProvider _versionInfoProvider;
        private readonly IUserIdentifierProvider _userIdentifierProvider;
        private readonly IPrimaryAssemblyProvider _primaryAssemblyProvider;
        private string _assemblyName;
        [ThreadStatic]
        private static bool _reportingFailure;
        public AutoFeedbackSender(IVersionInfoProvider versionInfoProvider, IUserIdentifierProvider userIdentifierProvider, IPrimaryAssemblyProvider primaryAssemblyProvider)
        {
            _versionInfoProvider = versionInfoProvider;
            _userIdentifierProvider = userIdentifierProvider;
            _primaryAssemblyProvider = primaryAssemblyProvider;
        }

        public string AssemblyName
        {
            get
            {
                // Any value that was set wins, even an empty string; only null falls back to the
                // primary assembly's simple name, which is read again on each get.
                return _assemblyName ?? _primaryAssemblyProvider.PrimaryAssembly.GetName().Name;
            }
            set
            {
                _assemblyName = value;
            }
        }

        public void Send(Feedback feedback)
        {
            // This is true only while the current thread is inside the failure-logging block
            // below, so a log call that comes back here is dropped.
            if (_reportingFailure)
                return;
            // With no automaticFeedback setting, feedback is sent; a value that is present must
            // convert to 1, so for example "0" stops it here.
            var autosend = ConfigurationManager.AppSettings["automaticFeedback"];
            if(autosend!=null)
                if (Convert.ToInt64(autosend) != 1)
                    return;
            // Send returns without waiting; the caller never sees the outcome or any exception
            // from the service calls.
            Task.Run(() =>
            {
                try
                {
                    var binding = new BasicHttpBinding();
                    binding.Security.Mode = BasicHttpSecurityMode.Transport;
                    var endpoint = new EndpointAddress("https://feedbackservice.example/AutoFeedback/V1");
                    var factory = new ChannelFactory<IAutoFeedbackService>(binding, endpoint);
                    IAutoFeedbackService client = factory.CreateChannel();
                    // The session key comes from the same channel that then carries it back with
                    // its signature and the record.
                    byte[] sessionKey = client.GetSessionKey();
                    byte[] signature = AsymmetricEncryption.Sign(PrivateKeyXml, sessionKey);
                    client.SendFeedback(sessionKey, signature, feedback);
                    factory.Close();
                }
                catch (Exception ex)
                {
                    // Failures are logged, not rethrown; since this class may itself be the log
                    // sink, such errors are not sent again through Send.
                    _reportingFailure = true;
                    try
                    {
                        LogManager.GetCurrentClassLogger().Error("Error Contacting Autofeedback Service: " + ex, ex);
                    }
                    finally
                    {
                        _reportingFailure = false;
                    }
                }
            });
        }
        public void SendFeatureUsage(string name)
        {
            Send(new FeatureUsage(AssemblyName, _versionInfoProvider.Version.ToString(), _userIdentifierProvider.UniqueIdentifier, name));
        }

        /// <summary>
        /// Reports an error through the program's sender, for callers that have no sender at hand.
        /// </summary>
        public static void SendError(string message)
        {
            // The sender is resolved from the container on every call.
            Pleasant.DependencyInjection.Service.Get<AutoFeedbackSender>().SendLogMessage(message);
        }

        public void SendLogMessage(string message)
        {
            Send(new Error(AssemblyName, _versionInfoProvider.Version.ToString(), _userIdentifierProvider.UniqueIdentifier, message));
        }
    }
}
