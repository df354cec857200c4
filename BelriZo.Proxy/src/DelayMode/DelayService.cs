/*
 * Decides whether a proxied request is diverted to a delay page. Registered proxies, multi-tenant
 * demos and requests already carrying a delay token pass straight through. Any other request
 * advances the delay timer and, only when the timer reports a positive delay, is redirected to the
 * proxy's Delay page.
 */
using System.Web;
using BelriZo.Business.Data;
using Fiddler;
using BelriZo.Proxy.Authentication;
using BelriZo.Proxy.Startup;


namespace BelriZo.Proxy.DelayMode
{
	public class DelayService : IDelayService
	{
		private readonly IProxyRedirectService _proxyRedirectService;
		private readonly ILicenseService _licenseService;
		private readonly IDelayTimer _delayTimer;

		public DelayService(IProxyRedirectService proxyRedirectService, 
			ILicenseService licenseService, 
			IDelayTimer delayTimer)
		{
			_proxyRedirectService = proxyRedirectService;
			_licenseService = licenseService;
			_delayTimer = delayTimer;
		}

		public bool InterceptRequest(Session session, IProxyData proxyData)
		{
			if (_licenseService.IsMultiTenantDemo || _licenseService.IsProxyRegistered)
			{
				return false;
			}
			if (ProxyUtils.ContainsDelayToken(session))
			{
				return false;
			}

			_delayTimer.Increment();

			if (_delayTimer.GetDelaySeconds() <= 0)
			{
				return false;
			}

			RedirectToProxyDelay(session, proxyData);
			return true;
		}

		private void RedirectToProxyDelay(Session session, IProxyData proxyData)
		{
			var proxyId = proxyData.Id;
			// The original URL is encoded so that its own query string stays inside the single
			// RetUrl value.
			string urlParam = HttpUtility.UrlEncode(session.fullUrl);
			string delayUrl = "Delay?RetUrl=" + urlParam;

			_proxyRedirectService.Redirect(session, proxyId, delayUrl);
		}
	}
}
