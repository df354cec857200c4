/*
 * Action filter that runs after each application result has executed and completes the request's
 * footprint. It reloads the footprint saved by the authorization filter and sets its elapsed time,
 * or creates a new one when none was stored. It then records the final status code, any exception
 * and the visitor cookie id, the same way the authorization filter does.
 */
using System;
using System.Web.Mvc;
using Pleasant;
using MelveTec;
using Pleasant.Logging;
using Pleasant.Web.Mvc.Filters;
using Pleasant.Web.VisitorTracker;
using Pleasant.Extensions;
using System.Web;
using Pleasant.Web.Mvc.Controllers;

namespace Pleasant.Web.Mvc.VisitorTracker
{
    /// <summary>
    /// An MVC action filter that records a visitor footprint after the result is executed
    /// </summary>
    internal class VisitorTrackerExecutedAttribute : ActionFilterAttribute, IConditionalFilterProvider
    {
        private static readonly ILog Logger = LogManager.GetCurrentClassLogger();

        private readonly string _domainName;

        public VisitorTrackerExecutedAttribute(string domainName)
        {
            _domainName = domainName;
        }

        protected Guid? CurrentFootPrint { get; set; }            

		public override void OnResultExecuted(ResultExecutedContext filterContext)
		{
            try
			{
				if (filterContext.Controller.GetType().Namespace.Contains("Pleasant.Web.Mvc"))
					return;

				HttpRequestBase request = filterContext.HttpContext.Request;

				using (DataRepository repository = new DataRepository(typeof(IFootPrint)))
				{
					// The unboxing cast yields null when no footprint id was stored, for example
					// after the authorization filter hit an error.
					Guid? footPrintId = (Guid?)filterContext.HttpContext.Items["FootPrint"];

					IFootPrint footPrint;
					if (footPrintId != null)
					{
						footPrint = repository.Single<IFootPrint>(footPrintId);
						// Measures from the timestamp set at authorization until now, covering
						// action and result execution; 09:00:00 to 09:00:02 gives two seconds.
						footPrint.TimeElapsed = DateTimeOffset.Now - footPrint.TimeStamp;
					}
					else
					{
						footPrint = repository.New<IFootPrint>();
						footPrint.Ip = request.UserHostAddress;
						footPrint.Url = request.Url.ToString();
						footPrint.TimeStamp = DateTimeOffset.Now;
						if (request.UrlReferrer != null)
							footPrint.ReferrerUrl = request.UrlReferrer.ToString();
					}
					// Overwrites the status captured at authorization with the final status after
					// the result has run.
					footPrint.StatusCode = (short)filterContext.HttpContext.Response.StatusCode;

					if (filterContext.Exception != null)
					{
						// An exception from the result is stored as its full text, stack trace
						// included.
						footPrint.Exception = filterContext.Exception.ToString();
					}
					// A reused footprint is relabelled, so a completed request's row shows
					// ResultExecuted rather than Authorize.
					footPrint.FilterType = "ResultExecuted";

					HttpCookie cookie = request.Cookies.Get("CookieId");
					HttpCookie cookieRoot = request.Cookies.Get("DomainWideId");

					Guid cookieGUID;
					if (cookie != null)
					{
						// As in the authorization filter, a CookieId cookie is expired and logged
						// as a footprint of its own.
						cookieGUID = Guid.Parse(cookie.Value);

						//Expire the "CookieId" cookie
						cookie.Expires = DateTime.Now.AssumeLocal().AddCalendarYears(-4).DT;
						filterContext.HttpContext.Response.Cookies.Add(cookie);

						IFootPrint footPrintLogin = repository.New<IFootPrint>();
						footPrintLogin.Ip = request.UserHostAddress;
						footPrintLogin.Url = request.Url.ToString();
						footPrintLogin.TimeStamp = DateTimeOffset.Now;
						footPrintLogin.StatusCode = (short)filterContext.HttpContext.Response.StatusCode;
						footPrintLogin.FilterType = "ResultExecuted";
						footPrintLogin.CookieId = cookieGUID;
						footPrintLogin.Browser = filterContext.HttpContext.Request.UserAgent;
						repository.SaveAndFlush(footPrintLogin);
					}

					if (cookieRoot == null)
					{
						// Without a DomainWideId cookie, a new Guid is issued in a four-year
						// cookie, scoped to the configured domain when one is set.
						cookieGUID = Guid.NewGuid();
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
                    CurrentFootPrint = footPrint.Id;
                }
            }
            catch (Exception exception)
            {

			  Logger.Error("Error running Visitor Tracker executed logic", exception);
            }

		}

		/// <summary>
		/// Excludes EmbeddedResourceController by returning null instead of the filter.
		/// </summary>
		public object Build(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
		{
			if (controllerContext.Controller.GetType() == typeof(EmbeddedResourceController))
				return null;

			return this;
		}
	}
}
