/*
 * Creates one SshSession per accepted socket, handing each session the business layers, context
 * provider and sign-in manager injected once into the factory. The factory holds only these
 * read-only references, so between calls only the socket and the proxy configuration change.
 */
using System.Net.Sockets;
using BelriZo.Business;
using BelriZo.Business.SessionRecording;

namespace BelriZo.Proxy.Ssh
{
    public class SshSessionFactory
    {
        private readonly IBelriZoBusinessLayer _businessLayer;
        private readonly ISettingsBusinessLayer _settingsBusinessLayer;
        private readonly ISessionRecordingBusinessLayer _recordingBusinessLayer;
        private readonly ISshProxyOperationContextProvider _contextProvider;
        private readonly SshProxySignInManager _signInManager;

        public SshSessionFactory(IBelriZoBusinessLayer businessLayer, ISettingsBusinessLayer settingsBusinessLayer, ISessionRecordingBusinessLayer recordingBusinessLayer, ISshProxyOperationContextProvider contextProvider, SshProxySignInManager signInManager)
        {
            _businessLayer = businessLayer;
            _settingsBusinessLayer = settingsBusinessLayer;
            _recordingBusinessLayer = recordingBusinessLayer;
            _contextProvider = contextProvider;
            _signInManager = signInManager;
        }
        
        /// <summary>
        /// Each call builds a new session around the given socket. The factory does not close or
        /// dispose the socket; it only passes it on to the session.
        /// </summary>
        public SshSession Create(Socket socket, IProxySshConfiguration config)
        {
            return new SshSession(_businessLayer, _settingsBusinessLayer, _recordingBusinessLayer, _contextProvider, _signInManager, socket, config);
        }
    }
}
