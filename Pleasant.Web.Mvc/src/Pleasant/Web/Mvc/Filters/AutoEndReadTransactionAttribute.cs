/*
 * Ends a transactional data scope that an action opened with BeginTransaction. The scope is kept
 * in the request's Items under ContextKey and disposed after the result has executed, or right
 * after the action when the action threw, so a view can still read through it.
 */
using System.Web;
using System.Web.Mvc;
using MelveTec;

namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Disposes the <see cref="DataScopeWithTransaction"/> that <see cref="BeginTransaction"/> 
	/// stored inside <see cref="HttpContext"/> at the end of the action
	/// </summary>
	public class AutoEndReadTransactionAttribute : ActionFilterAttribute
	{
		public const string ContextKey = "AutoEndReadTransaction";

		public static void BeginTransaction(HttpContextBase httpContext)
		{
			// Items.Add throws when the key is already present, so BeginTransaction can run only
			// once per request.
			httpContext.Items.Add(ContextKey, new DataScopeWithTransaction());
		}

		public override void OnActionExecuted(ActionExecutedContext filterContext)
		{
			if (filterContext.Exception != null)
			{
				DataScopeWithTransaction dataScope = (DataScopeWithTransaction)HttpContext.Current.Items[ContextKey];
				if (dataScope != null)
					dataScope.Dispose();
			}
		}

		public override void OnResultExecuted(ResultExecutedContext filterContext)
		{
			DataScopeWithTransaction dataScope = (DataScopeWithTransaction)HttpContext.Current.Items[ContextKey];
			if (dataScope != null)
				dataScope.Dispose();
		}
	}
}
