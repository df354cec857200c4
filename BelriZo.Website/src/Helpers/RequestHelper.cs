/*
 * Gets a client IP address and a session id from MVC, Web API and OWIN requests. Each IP overload
 * passes a host address and an X-Forwarded-For value to the private GetClientIpAddress, which uses
 * IsPrivateIpAddress to skip private ranges. The Web API overloads reach the underlying
 * HttpContextBase through the MS_HttpContext property.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web;
using BelriZo.Localization;

namespace BelriZo.Website.Helpers
{
    public static class RequestHelper
    {
        public static string GetClientIpAddress(this HttpRequestBase request)
        {
            return GetClientIpAddress(request.UserHostAddress, request.ServerVariables["HTTP_X_FORWARDED_FOR"]);
        }

        public static string GetClientIpAddress(this HttpRequestMessage request)
        {
            var ctx = (HttpContextBase)request.Properties["MS_HttpContext"];
            return GetClientIpAddress(ctx.Request);
        }

        public static string GetClientIpAddress(this Microsoft.Owin.IOwinContext context)
        {
            return GetClientIpAddress(context.Request.RemoteIpAddress, context.Request.Headers["X_FORWARDED_FOR"]);
        }

        public static string GetSessionId(this HttpContextBase context)
        {
            // A missing context or missing session state gives null instead of an exception.
            if (context == null || context.Session == null)
            {
                return null;
            }
            return context.Session.SessionID;
        }

        public static string GetSessionId(this HttpRequestMessage request)
        {
            var ctx = (HttpContextBase)request.Properties["MS_HttpContext"];
            return GetSessionId(ctx);
        }

        private static string GetClientIpAddress(string userHostAddress, string xForwardedFor)
        {
            try
            {
                // This only checks that the host address parses. Any parse failure here or in the
                // forwarded list lands in the catch and returns the UnknownIPAddress resource.
                IPAddress.Parse(userHostAddress);

                if (string.IsNullOrEmpty(xForwardedFor))
                {
                    return userHostAddress;
                }

                var ips = xForwardedFor.Split(',');
                var publicClientIPs = ips.Where(ip => !IsPrivateIpAddress(ip)).ToList();
                return publicClientIPs.Any()
                           ? publicClientIPs.Last()
                           : userHostAddress;
            }
            catch (Exception)
            {
                return BelriZo_Website_Resources.UnknownIPAddress;
            }
        }

        private static bool IsPrivateIpAddress(string ipAddress)
        {
            var ip = IPAddress.Parse(ipAddress);
            if (ip.IsIPv6LinkLocal) return true;

            var bytes = ip.GetAddressBytes();
            // Covers 10.x, 172.16 to 172.31, 192.168.x and 169.254.x, plus IPv6 link-local
            // addresses.
            if (bytes[0] == 10) return true;
            if (bytes[0] == 172 && (bytes[1] >= 16 && bytes[1] <= 31)) return true;
            if (bytes[0] == 192 && bytes[1] == 168) return true;
            if (bytes[0] == 169 && bytes[1] == 254) return true;

            return false;
        }
    }
}
