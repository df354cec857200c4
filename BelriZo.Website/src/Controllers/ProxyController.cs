/*
 * Runs the proxy page. It shows which of the SSH, HTTP, RDP and MSSQL proxies are running, lets
 * permitted users start or stop them and toggle SSH session recording, and offers the proxy's root
 * certificate for download. Start and stop requests go to the IProxyServerHost service, and the
 * resulting status is saved through IProxyConfiguration. The recording choice is stored in the
 * user settings record. Both POST actions reply with an empty JSON value in every case, so the
 * reply does not say whether anything changed.
 */
using BelriZoAdmin.Models;
using BelriZo.Business;
using BelriZo.Proxy.Certificates;
using BelriZo.Proxy.Ssh;
using BelriZo.Proxy.Startup;
using Pleasant.DependencyInjection;
using BelriZo.Localization;
using BelriZo.Website.Filters;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.Mvc;
using System.Net.Mime;
using BelriZo.Business.Data;
using Pleasant.Web.Mvc;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;

namespace BelriZo.Website.Controllers
{
    public class ProxyController : BelriZoControllerBase
    {
        private readonly IBelriZoBusinessLayer _bl;
        private readonly IProxyConfiguration _proxyConfiguration;
        private readonly ISettingsBusinessLayer _settingsBusinessLayer;
        private readonly IBelriZoDataContextProvider _contextProvider;
        private readonly IRootCertificateStore _rootCertificateStore;
        private readonly IProxySshConfiguration _proxySshConfiguration;

        public ProxyController(IBelriZoBusinessLayer bl, IProxyConfiguration proxyConfiguration, 
            ISettingsBusinessLayer settingsBusinessLayer, 
            IRootCertificateStore rootCertificateStore,
            IBelriZoDataContextProvider contextProvider,
            IProxySshConfiguration proxySshConfiguration)
        {
            _bl = bl;
            _proxyConfiguration = proxyConfiguration;
            _settingsBusinessLayer = settingsBusinessLayer;
            _rootCertificateStore = rootCertificateStore;
            _contextProvider = contextProvider;
            _proxySshConfiguration = proxySshConfiguration;
        }

        [PermitProxyUser]
        public ActionResult Index()
        {
            // Gives the four-part product version, e.g. 8.1.2.345. When the major part is 0 it
            // gives the localized resource text instead. The result becomes a path segment of the
            // client download link.
            Func<string> ProductVersion = () =>
            {
                var provider = Pleasant.DependencyInjection.Service.Get<Pleasant.EnvironmentInfo.IVersionInfoProvider>();
                var v = provider.Version;
                if(v.Major != 0)
                {
                    return v.ToString(4);
                }
                return Localization.BelriZo_Website_Resources.Current;
            };
              

            // Settings are read without a user context. The SSH port and RDP address in the model
            // read the same record again.
            var us = _settingsBusinessLayer.ReadUserSettingsNoUser(null);
            // The start/stop control is enabled only when the instance is not the multi-tenant
            // demo, the licence includes the proxy, a current user is known and that user holds
            // the proxy-control permission. The same permission guards the POST actions.
            var model = new VMProxy()
            {
                EnableProxyButton =
                    PasswordServerActivation.IsMultiTenantDemo == false
                    && LicenseService.HasProxy
                    && _contextProvider.Current != null
                    && _contextProvider.Current.CurrentUser != null
                    && User.HasPermission("41C0DDAC-B766-4160-8645-2040D3F24C6F"),
                IsSshProxyOn = _proxyConfiguration.SshStatus == ProxyStatus.Running,
                IsHttpProxyOn = _proxyConfiguration.HttpStatus == ProxyStatus.Running,
                IsRdpProxyOn = _proxyConfiguration.RdpStatus == ProxyStatus.Running,
                IsMssqlProxyOn = _proxyConfiguration.MssqlStatus == ProxyStatus.Running,
                SshSessionRecording = us.EnableSshRecording,
                Port = _proxyConfiguration.Port,
                Host = Request.Headers["Host"],
                SshPort = _settingsBusinessLayer.ReadUserSettingsNoUser(null).SshProxyPort,
                RdpProxyAddress = _settingsBusinessLayer.ReadUserSettingsNoUser(null).RdpProxyAddress,
                SshServerKeyMD5 = this._proxySshConfiguration.ServerKey.CalculateFingerprintMD5(),
                SshServerKeySHA1 = this._proxySshConfiguration.ServerKey.CalculateFingerprintSHA1(),
                MssqlPort = 3333,

                RdpClientDownloadUrl = $"http://downloads.example/download/PasswordServer/{ProductVersion.Invoke()}/RdpSSOClient.exe"
            };
            return View(model);
        }

        [PermissionAttribute("41C0DDAC-B766-4160-8645-2040D3F24C6F")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public ActionResult Index(string ssoType, string status)
        {
            // In the multi-tenant demo nothing is started, stopped or saved.
            if (PasswordServerActivation.IsMultiTenantDemo)
            {
                return Json("");
            }
            ProxyType proxyType;
            ProxyStatus proxyStatus;
            // Both strings must name enum members, matched case-sensitively. If either fails to
            // parse, nothing changes.
            if (!Enum.TryParse(ssoType, out proxyType) || !Enum.TryParse(status, out proxyStatus))
            {
                return Json("");
            }
            var proxyService = Service.Get<IProxyServerHost>();
            // Only a request for Running with a proxy licence starts the proxy. Any other status,
            // or Running without the licence, stops it and records Stopped. Example: ssoType "Ssh"
            // with status "Running" on an unlicensed install stops the SSH proxy and saves
            // Stopped.
            if (proxyStatus == ProxyStatus.Running && LicenseService.HasProxy)
            {
                proxyService.Start(proxyType);
            }
            else
            {
                proxyService.Stop(proxyType);
                // Overwriting the parsed value makes the saved status match what was actually
                // done.
                proxyStatus = ProxyStatus.Stopped;
            }
            // set based db status
            _proxyConfiguration.SaveProxyStatus(proxyType, proxyStatus);
            return Json("");
        }

        [HttpPost]
        [PermissionAttribute("41C0DDAC-B766-4160-8645-2040D3F24C6F")]
        [ValidateAntiForgeryToken]
        public ActionResult RecordingEnabled(string ssoType, bool status)
        {
            if (PasswordServerActivation.IsMultiTenantDemo)
            {
                return Json("");
            }
            ProxyType proxyType;
            if (!Enum.TryParse(ssoType, out proxyType))
            {
                return Json("");
            }
            var settings = _settingsBusinessLayer.ReadUserSettings(CurrentDataContext);
            // Only the SSH type has a recording switch. Other parsed types fall through, and the
            // settings record is written back unchanged.
            switch (proxyType)
            {
                case ProxyType.Ssh:
                    settings.EnableSshRecording = status;
                    break;
                default:
                    break;
            }
            _settingsBusinessLayer.UpdateUserSettings(CurrentDataContext, settings);
            return Json("");
        }

        [PermitProxyUser]
        public ActionResult Certificate()
        {
            // When no certificate is found, the response is a plain text message instead of a
            // file.
            X509Certificate2 cert = _rootCertificateStore.LoadAsDotNetCertificate();
            if (cert == null)
            {
                return Content(Localization.BelriZo_Website_Resources.ProxyCertNotFound);
            }

            // Inline false marks the response as an attachment, so browsers save
            // ProxyRootCertificate.cer instead of displaying it.
            var cd = new ContentDisposition()
            {
                FileName = "ProxyRootCertificate.cer",
                Inline = false
            };

            this.Response.AppendHeader("Content-Disposition", cd.ToString());
            // X509ContentType.Cert exports only the public certificate in DER form, without any
            // private key.
            return File(cert.Export(X509ContentType.Cert), "application/x-x509-ca-cert");
        }
    }
}
