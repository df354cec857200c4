using System.Web.Mvc;
using MelveTec;

namespace Pleasant.Web.Mvc.Attributes
{
	/// <summary>
	/// Creates a new <see cref="DataScopeWithTransaction"/> at the start of the action and 
	/// destroys it at the end of the action.
	/// </summary>
	public class ReadTransactionAttribute : ActionFilterAttribute
	{
		/// <summary>
		/// MVC may reuse filter instances across requests, so each request keeps its own scope
		/// in its HttpContext.Items, keyed by this attribute instance.
		/// </summary>
		private DataScope _scope;

		public override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			filterContext.HttpContext.Items[this] = new DataScopeWithTransaction();
		}

		public override void OnActionExecuted(ActionExecutedContext filterContext)
		{
			if (filterContext.Exception != null)
			{
				((DataScope)filterContext.HttpContext.Items[this]).Dispose();
			}
		}

		public override void OnResultExecuted(ResultExecutedContext filterContext)
		{
			((DataScope)filterContext.HttpContext.Items[this]).Dispose();
		}
	}
}
