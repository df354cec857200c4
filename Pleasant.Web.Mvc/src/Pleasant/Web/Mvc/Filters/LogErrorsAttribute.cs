/*
 * Sends the full text of any exception an action throws, stack trace included, to
 * AutoFeedbackSender, without marking it handled.
 */
using System.Web.Mvc;
using AutoFeedback.Client;

namespace Pleasant.Web.Mvc.Filters
{
	public class LogErrorsAttribute : FilterAttribute, IExceptionFilter
	{
		public void OnException(ExceptionContext filterContext)
		{
			if (filterContext != null && filterContext.Exception != null)
			{
				AutoFeedbackSender.SendError(filterContext.Exception.ToString());
			}
		}
	}
}
