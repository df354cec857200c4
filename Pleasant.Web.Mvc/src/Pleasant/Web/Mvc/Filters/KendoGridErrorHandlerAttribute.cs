/*
 * Turns an unhandled action exception into a plain-text response: status 403 with the bare message
 * for authorization failures, otherwise 500 with a pointer to the log.
 */
using System.Web.Mvc;
using Pleasant.Authorization;
using Pleasant.Net;

namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Allows Kendo Grid to handle MVC exception information.
	/// </summary>
	public class KendoGridErrorHandlerAttribute : HandleErrorAttribute
	{
		public override void OnException(ExceptionContext filterContext)
		{
			// Another filter already handled it, so its result stays untouched.
			if (filterContext.ExceptionHandled)
			{
				return;
			}

			int statusCode = 500;
			string message = $"{filterContext.Exception.Message}\n-- See the log for details --";

			if (filterContext.Exception is AuthorizationException)
			{
				statusCode = 403;
				message = filterContext.Exception.Message;
			}

			filterContext.Result = new ContentResult()
			{
				Content = message, ContentType = MediaType.Text.Plain.Name,
			};

			filterContext.ExceptionHandled = true;

			// Clear drops any partly written output, and TrySkipIisCustomErrors keeps IIS from
			// swapping this text body for its own error page.
			filterContext.HttpContext.Response.Clear();
			filterContext.HttpContext.Response.StatusCode = statusCode;
			filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;

		}
	}
}
