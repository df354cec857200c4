// Stand-in for Kendo.Mvc (not served here): a grid's paging, sorting, filtering and grouping, as an action takes it
// without [DataSourceRequest]; it binds from the same posted values.
using System.Web.Mvc;
using Kendo.Mvc.UI;

namespace Kendo.Mvc
{
    [ModelBinder(typeof(DataSourceRequestModelBinder))]
    public class GridCommand : DataSourceRequest
    {
    }
}
