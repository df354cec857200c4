/*
 * Exposes the proxy licence flags as static properties and through ILicenseService, whose members
 * forward to those statics. Each value is read from PasswordServerActivation on every access, so
 * nothing is cached.
 */
using BelriZo.Business.Data;

namespace BelriZo.Proxy.Startup
{
    public class LicenseService : ILicenseService
    {
        bool ILicenseService.IsMultiTenantDemo
        {
            get { return IsMultiTenantDemo; }
        }

        bool ILicenseService.IsProxyTrial
        {
            get { return IsProxyTrial; }
        }

        bool ILicenseService.IsProxyRegistered
        {
            get { return IsProxyRegistered; }
        }

        public static bool IsProxyRegistered
        {
            get
            {
                return PasswordServerActivation.Proxy;
            }
        }

        public static bool IsMultiTenantDemo
        {
            get
            {
                return PasswordServerActivation.IsMultiTenantDemo;
            }
        }

        public static bool IsProxyTrial
        {
            get
            {
                // Any installation that is not registered counts as a proxy trial, so HasProxy is
                // true both for unregistered installs and for installs holding the proxy licence.
                return !PasswordServerActivation.IsRegistered;
            }
        }

        public static bool HasProxy
        {
            get
            {
                return IsProxyRegistered || IsProxyTrial;
            }
        }

        /// <summary>
        /// The licence holds one proxy feature, so each proxy type is covered as HasProxy is.
        /// </summary>
        public static bool HasWebSso => HasProxy;

        public static bool HasSshSso => HasProxy;

        public static bool HasRdpSso => HasProxy;

        public static bool HasDbSso => HasProxy;
    }
}
