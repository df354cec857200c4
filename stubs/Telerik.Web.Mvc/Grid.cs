// Stand-in for Telerik.Web.Mvc (not served here): the old grid's ajax binding. The grid posts page, size,
// orderBy ("Name-asc~Age-desc") and filter ("Name~startswith~'a'~and~Age~gt~3"); an action marked [GridAction]
// returns a view of a GridModel, and for an ajax call the filter answers instead with {"data": [...], "total": n}:
// the model's data filtered, counted, sorted and paged as the command says.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Telerik.Web.Mvc.Infrastructure.Serializer;

namespace Telerik.Web.Mvc
{
    [ModelBinder(typeof(GridCommandModelBinder))]
    public class GridCommand
    {
        /// <summary>The page wanted, from 1.</summary>
        public int Page { get; set; } = 1;

        /// <summary>Rows a page; 0 for all.</summary>
        public int PageSize { get; set; }

        public IList<SortDescriptor> SortDescriptors { get; set; } = new List<SortDescriptor>();

        public IList<IFilterDescriptor> FilterDescriptors { get; set; } = new List<IFilterDescriptor>();

        internal static GridCommand Read(IValueProvider values)
        {
            var request = new DataSourceRequest();
            DataSourceDescriptorParser.Fill(request, Value(values, "page"), Value(values, "size"), Value(values, "orderBy"), Value(values, "filter"), null, null);
            return new GridCommand { Page = request.Page, PageSize = request.PageSize, SortDescriptors = request.Sorts, FilterDescriptors = request.Filters };
        }

        private static string Value(IValueProvider values, string key)
        {
            return values.GetValue(key)?.AttemptedValue;
        }
    }

    public class GridCommandModelBinder : IModelBinder
    {
        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            return GridCommand.Read(bindingContext.ValueProvider);
        }
    }

    /// <summary>The rows of a grid.</summary>
    public class GridModel
    {
        public GridModel(IEnumerable data)
        {
            Data = data;
        }

        public IEnumerable Data { get; set; }
    }

    /// <summary>Answers the grid's ajax calls to the action with the page of the GridModel it shows, as JSON.</summary>
    public class GridActionAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            var model = (filterContext.Result as ViewResultBase)?.ViewData.Model as GridModel;
            if (model == null || !filterContext.HttpContext.Request.IsAjaxRequest())
                return;
            var command = GridCommand.Read(filterContext.Controller.ValueProvider);
            var request = new DataSourceRequest { Page = command.Page, PageSize = command.PageSize, Sorts = command.SortDescriptors, Filters = command.FilterDescriptors };
            var page = model.Data.AsQueryable().ToDataSourceResult(request);
            var serializer = JavaScriptSerializerFactory.Instance ?? new DefaultJavaScriptSerializer();
            filterContext.Result = new ContentResult
            {
                Content = serializer.Serialize(new Dictionary<string, object> { { "data", page.Data }, { "total", page.Total } }),
                ContentType = "application/json"
            };
        }
    }
}
