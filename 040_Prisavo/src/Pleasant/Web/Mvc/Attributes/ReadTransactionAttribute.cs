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
		/// One scope per attribute instance; MVC may reuse filter instances across requests, so
		/// this field is shared by them.
		/// </summary>
		private DataScope _scope;

		public override void OnActionExecuting(ActionExecutingContext filterContext)
		{
			_scope = new DataScopeWithTransaction();
		}

		public override void OnActionExecuted(ActionExecutedContext filterContext)
		{
			if (filterContext.Exception != null)
			{
				_scope.Dispose();
			}
		}

		public override void OnResultExecuted(ResultExecutedContext filterContext)
		{
			_scope.Dispose();
		}
	}
}
