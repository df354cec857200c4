/*
 * Builds the client download page model. Five installer links share one version path segment, and
 * a server address is composed from the request's host and port before the view is rendered.
 */
using BelriZo.Localization;
using BelriZo.Website.Filters;
using BelriZo.Website.Models;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using System;
using System.Web.Mvc;

namespace BelriZo.Website.Controllers
{
    /// <summary>
    /// Displays a page allowing a user to select the client software to download and install. 
    /// </summary>
    public class DownloadController : BelriZoControllerBase
    {
        [PermitKeepPassDownload]
        public ActionResult Index()
        {
               
            var vm = new VMDownload();

            // A version whose major part is 0 is shown as the Current resource text; any other
            // version is written with all four parts joined by dots. The service lookup runs again
            // on each of the five calls below.
            Func<string> formatVersion = () => 
            {
                IVersionInfoProvider versionInfo = Service.Get<IVersionInfoProvider>();
                Version ver = versionInfo.Version;
                return ver.Major == 0 ? BelriZo_Website_Resources.Current : ver.ToString(4);
            };

            var url = Request.Url;
            var port = Request.ServerVariables["SERVER_PORT"];
            vm.KeePassVersion = String.Format("http://downloads.vendor.example/download/PasswordServer/{0}/KeePass%20Client.exe", formatVersion());
            vm.PasswordSafeVersion = String.Format("http://downloads.vendor.example/download/PasswordServer/{0}/PWsafeInstaller.exe", formatVersion());
            vm.AutotypeVersion = String.Format("http://downloads.vendor.example/download/PasswordServer/{0}/Autotype.pkg", formatVersion());
            vm.ResetClientx64Version = String.Format("http://downloads.vendor.example/download/PasswordServer/{0}/x64/PasswordServerSelfServe_x64.msi", formatVersion());
            vm.ResetClientx86Version = String.Format("http://downloads.vendor.example/download/PasswordServer/{0}/x86/PasswordServerSelfServe_x86.msi", formatVersion());
            vm.Url = port != "443" ? vm.Url = String.Format("https://{0}:{1}", url.Host, port) : vm.Url = String.Format("https://{0}", url.Host);
            return View(vm);
        }
    }
}
