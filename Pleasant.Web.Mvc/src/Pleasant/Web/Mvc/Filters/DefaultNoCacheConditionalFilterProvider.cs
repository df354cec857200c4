using System;
using System.Web;
using System.Web.Mvc;
using Pleasant.Web.Mvc.Attributes;

namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Marks every response as not to be cached, except those of controllers and actions with
	/// [DisableNoCacheFilter].
	/// </summary>
	public class DefaultNoCacheConditionalFilterProvider : ActionFilterAttribute, IConditionalFilterProvider
	{
		public object Build(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
		{
			if (actionDescriptor.IsDefined(typeof(DisableNoCacheFilterAttribute), true) ||
			    actionDescriptor.ControllerDescriptor.IsDefined(typeof(DisableNoCacheFilterAttribute), true))
				return null;

			return this;
		}

		public override void OnResultExecuting(ResultExecutingContext filterContext)
		{
			var cache = filterContext.HttpContext.Response.Cache;
			cache.SetCacheability(HttpCacheability.NoCache);
			cache.SetNoStore();
			cache.SetExpires(DateTime.UtcNow.AddDays(-1));
		}
	}
}
