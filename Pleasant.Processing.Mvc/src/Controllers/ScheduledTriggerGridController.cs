using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using SelviTia.Support;
using IScheduledTrigger = Pleasant.Processing.IScheduledTrigger;

namespace Pleasant.Processing.Mvc.Controllers
{
    [OverrideableRoute("{action}")]
    [RouteArea("Processing")]
    [RoutePrefix("ScheduledTriggerGrid")]
    [Permission("ECF4EE38-3D08-4A29-92E6-19E45C2C3D91")]
    public class ScheduledTriggerGridController : KendoGridController<Models.VMScheduledTrigger_GridEntry, IScheduledTrigger>
    {
        private readonly IProcessingEngine _engine;

        #region Constructors
        public ScheduledTriggerGridController(IProcessingEngine engine)
        {
            // The engine is required because both the query and the delete go through it.
            if (engine == null) throw new ArgumentNullException("engine");
            _engine = engine;
        }
        #endregion

        protected override System.Linq.IQueryable<IScheduledTrigger> Query(DataRepository repo)
        {
            return _engine.List<IScheduledTrigger>().AsQueryable();
        }

        protected override JsonResult ExecuteDestroy(DataSourceRequest request, Models.VMScheduledTrigger_GridEntry vm)
        {
            var trigger = _engine.Single<IScheduledTrigger>(vm.Id);

            // The ModelState check comes after OnBeforeDelete so that any error recorded there
            // returns before Unregister runs, leaving the trigger registered.
            OnBeforeDelete(trigger);
            if (!ModelState.IsValid)
                return Json(ModelState.ToDataSourceResult());

            _engine.Unregister(trigger);

            OnAfterChange();
            // An empty object tells the grid the delete succeeded. Failures return the model state
            // instead.
            return Json(new { });
        }
    }
}
