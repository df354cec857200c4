using System;
using Fiddler;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Proxy.Authentication;
using BelriZo.Proxy.CredentialReplacement;
using BelriZo.Proxy.DelayMode;
using BelriZo.Proxy.RequestFiltering;
using Pleasant.Logging;
using Pleasant.Web;

namespace BelriZo.Proxy
{
    public class BeforeRequestHandler : IBeforeRequestHandler
    {
        private readonly ICredentialReplacer _credentialReplacer;
        private readonly IAuthenticator _authenticator;
        private readonly ILocalServerFilter _localServerFilter;
        private readonly IRequestFilter _requestFilter;
        private readonly IDelayService _delayService;
        private readonly IProxyDomainFilter _proxyDomainFilter;

        public BeforeRequestHandler(ICredentialReplacer credentialReplacer, 
                                    IAuthenticator authenticator, 
                                    ILocalServerFilter localServerFilter, 
                                    IRequestFilter requestFilter, 
                                    IDelayService delayService,
                                    IProxyDomainFilter proxyDomainFilter)
        {
            _credentialReplacer = credentialReplacer;
            _authenticator = authenticator;
            _localServerFilter = localServerFilter;
            _requestFilter = requestFilter;
            _delayService = delayService;
            _proxyDomainFilter = proxyDomainFilter;
        }

        /// <summary>
        /// The order matters: local-server traffic and proxy-domain traffic are handled first, then
        /// the early redirect. Only after that is the request inspected for placeholders.
        /// </summary>
        public void Handle(Session session)
        {
            //if the request goes to the local server, we don't do anything more here
            if (_localServerFilter.InterceptRequest(session))
            {
                return;
            }
            if (_proxyDomainFilter.InterceptRequest(session))
            {
                return;
            }

            if (_authenticator.EarlyRedirectFilter(session)) { return; }

            EncodingEnum encoding = _requestFilter.InterceptRequest(session);

            if (encoding != EncodingEnum.None)
            {
                //if the request is authenticated, the data is being replaced, such that the recepient server receives the correct request.
                IProxyData proxyData = _authenticator.AuthenticateRequest(session);
                if (proxyData != null)
                {
                    //If delay mode is enabled for this intercept, we wait for the specified amount of time before continuing, else its business as usual
                    if (_delayService.InterceptRequest(session, proxyData)) { return; }

                    // The post data is restored before the credentials are replaced, so the
                    // replacement works on the restored body.
                    _authenticator.RestorePostData(session, proxyData);

                    _credentialReplacer.Replace(session, proxyData, encoding);
                }
            }
            else
            {
                // Requests that are not intercepted have the PPass cookie removed before they are
                // forwarded.
                ProxyUtils.StripPPassCookie(session);
            }
        }
    }
}
