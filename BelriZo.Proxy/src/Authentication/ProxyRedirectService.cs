/*
 * Answers a session with a locally built 302 that points to the configured proxy domain over HTTPS
 * plus the given action, without contacting the real server. It also sets the authentication
 * cookie to the token so the next request can present it. Tunnel sessions are flagged so that
 * Fiddler replies with a fake tunnel instead.
 */
using System;
using Fiddler;
using BelriZo.Proxy.RequestFiltering;

namespace BelriZo.Proxy.Authentication
{
    public class ProxyRedirectService : IProxyRedirectService
    {
        private readonly IProxyDomainProvider _proxyDomainProvider;

        public ProxyRedirectService(IProxyDomainProvider proxyDomainProvider)
        {
            _proxyDomainProvider = proxyDomainProvider;
        }

        public void Redirect(Session session, Guid G1, string action)
        {
            string name = ProxyUtils.GetPPassAuthCookieName(session);

            session.utilCreateResponseAndBypassServer();
            session.oResponse.headers.HTTPResponseCode = 302;
            session.oResponse.headers.HTTPResponseStatus = "302 Found";

            var ppassUrl = "https://" + _proxyDomainProvider.ProxyDomain + "/" + action;
            session.oResponse.headers["Location"] = ppassUrl;
            session.oResponse.headers["Content-Type"] = "text/html; charset=utf-8";
            // Path=/ and no expiry make this a session cookie that is sent for every path on the
            // host.
            session.oResponse.headers.Add("Set-Cookie", name + "=" + G1 + ";Path=/;");
            if (session.isTunnel)
            {
                session["x-replywithtunnel"] = "FakeTunnel";
            }
        }
    }
}
