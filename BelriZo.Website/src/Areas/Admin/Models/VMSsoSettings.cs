/*
 * Edits the single sign-on proxy settings. The UserSettings constructor splits the stored RDP
 * proxy address into IP and port, and takes MD5 and SHA-1 fingerprints of the SSH host key.
 * UpdateSettings writes the edited values back and joins IP and port again, falling back to
 * defaults for blank parts. The local IPv4 lookup supplies the fallback IP. The saved SSH hash and
 * RDP thumbprint lists are not filled by either constructor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelriZo.Business;
using BelriZo.Localization;
using BelriZo.Proxy.Ssh;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMSsoSettings
    {
        /// <summary>
        /// Used as the RDP port whenever the edited port is blank.
        /// </summary>
        public const string DefaultRdpSsoPort = "7070";
        private const char RdpProxyAddressSeparator = ':';

        public VMSsoSettings()
        {
        }

        public VMSsoSettings(UserSettings blObj)
            : this()
        {
            ProxyDomain = blObj.ProxyDomain;

            // Computed on each load from settings, so each such construction does a DNS lookup; it
            // falls back to loopback.
            DefaultRdpSsoIpAddress = GetLocalIpV4Address();
            if (!String.IsNullOrWhiteSpace(blObj.RdpProxyAddress) && blObj.RdpProxyAddress.Contains(RdpProxyAddressSeparator))
            {
                var rdpParts = blObj.RdpProxyAddress.Split(RdpProxyAddressSeparator);
                if (rdpParts.Length > 1)
                {
                    RdpProxyIp = rdpParts[0];
                    RdpProxyPort = rdpParts[1];
                }
            }

            SshProxyPort = blObj.SshProxyPort;
            SshServerKey = blObj.SshServerKey;
            // The fingerprints are taken from the stored key at load time and have private
            // setters, so a later edit to SshServerKey does not change them on this instance.
            SshServerKeyMD5 = SshHelpers.CalculateFingerprintMD5(SshServerKey);
            SshServerKeySHA1 = SshHelpers.CalculateFingerprintSHA1(SshServerKey);
        }

        [RegularExpression(@"^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9\-]*[a-zA-Z0-9])\.)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9\-]*[A-Za-z0-9])$", ErrorMessageResourceType = typeof(BelriZo_Website_Resources), ErrorMessageResourceName = "ProxyDomainNameValidHostname")]
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "PasswordProxyDomainName")]
        public string ProxyDomain { get; set; }

        public string DefaultRdpSsoIpAddress
        {
            get;
            set;
        }

        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "Setting_RdpSsoIp")]
        public string RdpProxyIp { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Setting_RdpSsoPort")]
        public string RdpProxyPort { get; set; }

        [Display(Name = "PasswordProxySshPort", ResourceType = typeof(BelriZo_Website_Resources))]
        public int SshProxyPort { get; set; }

        [Display(Name = "PasswordProxySshServerHostKey", ResourceType = typeof(BelriZo_Website_Resources))]
        [DataType(DataType.MultilineText)]
        public string SshServerKey { get; set; }

        [ReadOnly(true)]
        [Display(Name = "SshKeyMd5Label", ResourceType = typeof(BelriZo_Website_Resources))]
        public string SshServerKeyMD5 { get; private set; }

        [ReadOnly(true)]
        [Display(Name = "SshKeySha1Label", ResourceType = typeof(BelriZo_Website_Resources))]
        public string SshServerKeySHA1 { get; private set; }

        public IList<VMSavedSshServerHash> SshServerHashes { get; set; }

        public IList<VMSavedRdpServerThumbprint> RdpServerThumbprints { get; set; }


        private string GetLocalIpV4Address()
        {
            var defaultIp = "127.0.0.1";
            try
            {
                var host = Dns.GetHostEntry(Dns.GetHostName());
                var ipv4Address =  host.AddressList.FirstOrDefault(
                    a => a.AddressFamily == AddressFamily.InterNetwork);
                if (ipv4Address != null)
                {
                    defaultIp = ipv4Address.ToString();
                }
            }
            catch (Exception)
            { }
            
            return defaultIp;
        }

        public void UpdateSettings(UserSettings settings)
        {
            // IP and port fall back separately. A blank IP with port "3390" yields
            // DefaultRdpSsoIpAddress + ":3390", and with both blank the result is that address +
            // ":7070".
            string address = String.Format("{0}{1}{2}",
                    String.IsNullOrWhiteSpace(RdpProxyIp) ? DefaultRdpSsoIpAddress : RdpProxyIp,
                    RdpProxyAddressSeparator,
                    String.IsNullOrWhiteSpace(RdpProxyPort) ? DefaultRdpSsoPort : RdpProxyPort
                );

            // Only these four settings are written; the fingerprints and saved hash lists are not
            // sent back.
            settings.SshProxyPort = SshProxyPort;
            settings.ProxyDomain = ProxyDomain;
            settings.RdpProxyAddress = address;
            settings.SshServerKey = SshServerKey;
        }
    }
}
