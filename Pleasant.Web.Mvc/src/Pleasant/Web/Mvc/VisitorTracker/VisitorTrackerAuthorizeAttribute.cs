/*
 * Authorization filter that records a footprint for each request reaching an application
 * controller. It links the footprint to a long-lived DomainWideId visitor cookie, which it creates
 * when absent. A CookieId cookie, when present, is expired and logged as a footprint of its own.
 * The saved footprint's id is stored in HttpContext.Items under FootPrint, where the
 * result-executed filter picks it up to add timing.
 */
using System;
using System.Web.Mvc;
using Pleasant;
using MelveTec;
using Pleasant.Logging;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.VisitorTracker;
using Pleasant.Web.Mvc.Controllers;
using System.Web;
using Pleasant.Extensions;
namespace Pleasant.Web.Mvc.VisitorTracker
{
    /// <summary>
    /// Records a visitor footprint when a request is authorized
    /// </summary>
    internal class VisitorTrackerAuthorizeAttribute : AuthorizeAttribute, IConditionalFilterProvider
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly string _domainName;

        public VisitorTrackerAuthorizeAttribute(string domainName)
        {
            _domainName = domainName;
        }

        protected Guid? CurrentFootPrint { get; set; }            

		/// <summary>
		/// All work runs inside one try block. Any failure, including a cookie value that
		/// Guid.Parse rejects, is logged and swallowed, so tracking never stops the request.
		/// </summary>
		public override void OnAuthorization(AuthorizationContext filterContext)
		{
            try
			{
                // This is a substring match, so controllers in any namespace containing this text,
                // nested ones included, are not tracked.
                if (filterContext.Controller.GetType().Namespace.Contains("Pleasant.Web.Mvc"))
                    return;

                HttpRequestBase request = filterContext.HttpContext.Request;

                using (DataRepository repository = new DataRepository(typeof(IFootPrint)))
                {
					IFootPrint footPrint = repository.New<IFootPrint>();
					footPrint.Ip = request.UserHostAddress;
                    footPrint.Url = request.Url.ToString();
                    footPrint.TimeStamp = DateTimeOffset.Now;
                    // Records whatever status code the response holds at authorization time,
                    // before the action has run.
                    footPrint.StatusCode = (short)filterContext.HttpContext.Response.StatusCode;
                    footPrint.FilterType = "Authorize";

                    if (request.UrlReferrer != null)
                        footPrint.ReferrerUrl = request.UrlReferrer.ToString();


                    HttpCookie cookie = request.Cookies.Get("CookieId");
                    HttpCookie cookieRoot = request.Cookies.Get("DomainWideId");

                    Guid cookieGUID;
                    if (cookie != null)
                    {
                        // The cookie's value is parsed as a Guid. The cookie is then sent back
                        // with an expiry four years in the past, which makes the browser delete
                        // it.
                        cookieGUID = Guid.Parse(cookie.Value);

                        //Expire the "CookieId" cookie
                        cookie.Expires = DateTime.Now.AssumeLocal().AddCalendarYears(-4).DT;
                        filterContext.HttpContext.Response.Cookies.Add(cookie);

                        // A separate footprint carrying the CookieId value is saved at once,
                        // because cookieGUID is overwritten with the domain-wide id below.
                        IFootPrint footPrintLogin = repository.New<IFootPrint>();
                        footPrintLogin.Ip = request.UserHostAddress;
                        footPrintLogin.Url = request.Url.ToString();
                        footPrintLogin.TimeStamp = DateTimeOffset.Now;
                        footPrintLogin.StatusCode = (short)filterContext.HttpContext.Response.StatusCode;
                        footPrintLogin.FilterType = "Authorize";
						footPrintLogin.CookieId = cookieGUID;
						footPrintLogin.Browser = filterContext.HttpContext.Request.UserAgent;
						repository.SaveAndFlush(footPrintLogin);
                    }

                    
                    if (cookieRoot == null)
                    {
                        cookieGUID = Guid.NewGuid();
						// A new visitor gets a fresh Guid in a DomainWideId cookie valid for four
						// years. Setting Domain, when one was configured, shares the cookie across
						// that domain's subdomains.
						HttpCookie userByDomainCookie = new HttpCookie("DomainWideId", cookieGUID.ToString()) { Expires = DateTime.Now.AssumeLocal().AddCalendarYears(4).DT };

						if (string.IsNullOrEmpty(_domainName) == false)
						{
							userByDomainCookie.Domain = _domainName;
						}

						filterContext.HttpContext.Response.Cookies.Add(userByDomainCookie);
					}
                    else
                    {
                        cookieGUID = Guid.Parse(cookieRoot.Value);
                    }
                    footPrint.CookieId = cookieGUID;
					footPrint.Browser = filterContext.HttpContext.Request.UserAgent;
					repository.SaveAndFlush(footPrint);
                    // The id is placed in HttpContext.Items so the result-executed filter can
                    // reload this footprint and add the elapsed time.
                    CurrentFootPrint = footPrint.Id;
                    filterContext.HttpContext.Items["FootPrint"] = CurrentFootPrint;
                }
            }
            catch (Exception exception)
            {

			  Logger.Error("Error running Visitor Tracker authorization logic", exception);
            }

		}

		/// <summary>
		/// Returns null for EmbeddedResourceController so the filter is not applied there; every
		/// other controller gets this instance.
		/// </summary>
		public object Build(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
		{
            if (controllerContext.Controller.GetType() == typeof(EmbeddedResourceController))
				return null;

			return this;
		}
	}
}
