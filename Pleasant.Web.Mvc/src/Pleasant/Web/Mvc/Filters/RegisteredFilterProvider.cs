using System.Collections.Generic;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Filters
{
	/// <summary>
	/// Gives MVC the filters registered as <see cref="Filter"/> and Web API those registered as
	/// <see cref="System.Web.Http.Filters.FilterInfo"/>, for every action.
	/// </summary>
	public class RegisteredFilterProvider : System.Web.Mvc.IFilterProvider, System.Web.Http.Filters.IFilterProvider
	{
		private readonly IEnumerable<Filter> _filters;
		private readonly IEnumerable<System.Web.Http.Filters.FilterInfo> _httpFilters;

		public RegisteredFilterProvider(IEnumerable<Filter> filters, IEnumerable<System.Web.Http.Filters.FilterInfo> httpFilters)
		{
			_filters = filters;
			_httpFilters = httpFilters;
		}

		public IEnumerable<Filter> GetFilters(ControllerContext controllerContext, ActionDescriptor actionDescriptor)
		{
			return _filters;
		}

		public IEnumerable<System.Web.Http.Filters.FilterInfo> GetFilters(HttpConfiguration configuration, HttpActionDescriptor actionDescriptor)
		{
			return _httpFilters;
		}
	}
}
