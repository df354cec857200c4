/*
 * Handles proxy portal requests: Auth records the signed-in user against a proxy token and
 * redirects back, and Delay shows a waiting page before the return. Both mark the return URL with
 * a query flag through AppendParameter. A missing return URL becomes the site root.
 */
using System;
using System.Web.Mvc;
using System.Web;
using System.Web.UI.WebControls;
using BelriZo.Business;
using BelriZo.Business.Data;
using BelriZo.Website.Filters;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using BelriZoAdmin.Models;
using BelriZo.Proxy.DelayMode;

namespace BelriZo.Website.Controllers
{
    [PermitAllUsers, ProxyAuthorize]
    public class ProxyPortalController : BelriZoControllerBase
    {
        private readonly IDelayTimer _delayTimer;
        private readonly IProxyDataLayer _proxyDataLayer;

        public ProxyPortalController(IDelayTimer delayTimer, IProxyDataLayer proxyDataLayer)
        {
            _delayTimer = delayTimer;
            _proxyDataLayer = proxyDataLayer;
        }

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Auth(string retUrl, string proxyToken, bool isPost = false)
        {
            if (retUrl == null)
                retUrl = "/";

            Guid proxyGuid;
            // A missing token or one that is not a GUID skips the update and only redirects.
            if (proxyToken == null || !Guid.TryParse(proxyToken, out proxyGuid))
                return Redirect(retUrl);

            try
            { 
                UpdateCurrentUser(proxyGuid);
                if (isPost) retUrl = AppendParameter(retUrl, "PPASS_Auth_Post");
                return Redirect(retUrl);
            }
            catch (Exception e)
            {
                // If the update or the URL rewrite fails, the error is written to the console and
                // the user still goes to the return URL as it was.
                Console.WriteLine(e);
                return Redirect(retUrl);
            }
        }

        static string AppendParameter(string retUrl, string parameter)
        {
            // Sets the flag to "true" and replaces any existing value; for example, a query of
            // ?a=1 with parameter X becomes ?a=1&X=true.
            var uriBuilder = new UriBuilder(retUrl);
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            query[parameter] = "true";
            uriBuilder.Query = query.ToString();

            var urlLocation = uriBuilder.ToString();
            return urlLocation;
        }

        private void UpdateCurrentUser(Guid proxyGuid)
        {
            var context = CurrentDataContext;
            _proxyDataLayer.UpdateCurrentUser(proxyGuid, context.ActiveUserId);
        }

        public ActionResult Delay(string retUrl, int delayTime = 0)
        {
            if (retUrl == null)
                retUrl = "/";

            // If the URL cannot be rewritten, the return URL is used unchanged.
            try
            {
                retUrl = AppendParameter(retUrl, "PPASS_Delay_Post");
            }
            catch (Exception) { }
            
            // The page waits at least as long as the timer asks: with a timer of 5, a delayTime of
            // 0 gives 5 and a delayTime of 10 gives 10.
            var model = new VMDelay
            {
                DelayTime = Math.Max(_delayTimer.GetDelaySeconds(), delayTime),
                ReturnUrl = retUrl
            };

            return View(model);
        }
    }
}
