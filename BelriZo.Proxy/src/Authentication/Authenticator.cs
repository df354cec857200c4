/*
 * Checks whether an intercepted Fiddler session carries a valid proxy authentication cookie. If it
 * does not, the request body is stored under a fresh token and the session is answered with a
 * redirect to the proxy's Auth page. AuthenticateRequest reads the cookie named by ProxyUtils,
 * parses its value as a Guid and asks the data layer for the stored data. A missing cookie, null
 * data or any exception on the way leads to the redirect. RestorePostData runs after
 * authentication to rebuild a replayed POST, and EarlyRedirectFilter applies the same check only
 * to URLs flagged by the early-redirect checker.
 */
using System;
using System.Net;
using System.Web;
using Fiddler;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.RequestFiltering;

namespace BelriZo.Proxy.Authentication
{
    public class Authenticator : IAuthenticator
    {
        private readonly IProxyRedirectService _proxyRedirectService;
        private readonly IProxyDataLayer _proxyDataLayer;
        private readonly IEarlyRedirectChecker _earlyRedirectChecker;

        public Authenticator(IProxyRedirectService proxyRedirectService,
            IProxyDataLayer proxyDataLayer, IEarlyRedirectChecker earlyRedirectChecker)
        {
            _proxyRedirectService = proxyRedirectService;
            _proxyDataLayer = proxyDataLayer;
            _earlyRedirectChecker = earlyRedirectChecker;
        }

        /// <summary>
        /// A non-null result means the session may continue. Null means the redirect response has
        /// already been written into the session.
        /// </summary>
        public IProxyData AuthenticateRequest(Session session)
        {
            try
            {
                var cookie = GetPPassAuthCookie(session);
                if (cookie != null)
                {
                    var proxyData = GetProxyData(session, cookie);

                    if (proxyData != null)
                    {
                        return proxyData;
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions here, such as a cookie value that is not a Guid, are only logged, and
                // control falls through to the redirect.
                Console.WriteLine(e);
            }

            // A new token is created on every failed attempt. The flag passed is true for every
            // method except POST.
            var proxyToken = _proxyDataLayer.CreateProxyData(session.GetRequestBodyAsString(),
                session.RequestMethod != "POST");

            RedirectToProxyAuth(session, proxyToken);
            return null;
        }

        private static Cookie GetPPassAuthCookie(Session session)
        {

            string cookieName = ProxyUtils.GetPPassAuthCookieName(session);

            var headers = session.oRequest.headers;
            CookieCollection cookies = ProxyUtils.GetCookies(headers, session.fullUrl);
            // CookieCollection's name indexer returns null when the cookie is absent, which the
            // caller treats as unauthenticated.
            var authCookie = cookies[cookieName];
            return authCookie;
        }

        private IProxyData GetProxyData(Session session, Cookie authCookie)
        {
            // Guid.Parse throws on a malformed cookie value; AuthenticateRequest catches the
            // exception.
            var attemptedProxyValue = Guid.Parse(authCookie.Value);
            var proxyData = _proxyDataLayer.ReadProxyDataUpdateIfInvalid(attemptedProxyValue, session.GetRequestBodyAsString());
            return proxyData;
        }

        private void RedirectToProxyAuth(Session session, Guid G1)
        {
            
            var encodedUrl = HttpUtility.UrlEncode(session.fullUrl);
            // For a POST, the action becomes "Auth?RetUrl=<encoded
            // url>&ProxyToken=<guid>&IsPost=True". The bool is formatted as "True" or "False".
            var action = "Auth?RetUrl=" + encodedUrl + "&ProxyToken=" + G1 + "&IsPost=" + session.HTTPMethodIs("POST");
            _proxyRedirectService.Redirect(session, G1, action);
        }

        /// <summary>
        /// The request is rebuilt only when it is not already a POST and the stored data is not
        /// flagged invalid. Under Basic authentication the method and body are kept, but the marker
        /// query items and the cookie are still stripped.
        /// </summary>
        public void RestorePostData(Session session, IProxyData proxyData)
        {
            if (!session.HTTPMethodIs("POST") && !proxyData.PostDataInvalid)
            {
                string user;
                if (!ProxyUtils.IsBasicAuthentication(session, out user))
                {
                    session.RequestMethod = "POST";
                    session.utilSetRequestBody(proxyData.PostData);
                    session.oRequest.headers["Content-Type"] = "application/x-www-form-urlencoded";
                }
                session.fullUrl = ProxyUtils.RemoveQueryItem(session.fullUrl, "PPASS_Auth_Post");
                session.fullUrl = ProxyUtils.RemoveQueryItem(session.fullUrl, "PPASS_Delay_Post");

                ProxyUtils.StripPPassCookie(session);
            }

            // The stored data is invalidated in every case, including when nothing was restored.
            _proxyDataLayer.InvalidateProxyData(proxyData.Id);
        }

        /// <summary>
        /// Returns true only when the URL is flagged and authentication failed, which means the
        /// redirect is already set.
        /// </summary>
        public bool EarlyRedirectFilter(Session session)
        {

            // If the request doesn't match any credential urls, 
            // ignore it.
            if (!_earlyRedirectChecker.DoEarlyRedirect(session.fullUrl))
            {
                return false;
            }

            IProxyData proxyData = AuthenticateRequest(session);

            if (proxyData == null)
            {
                return true;
            }
            return false;
        }
    }
}
