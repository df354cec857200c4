/*
 * Backs a Kendo grid of manual triggers. Rows come from the processing engine's trigger list, not
 * from the repository the base class passes in. Deleting a row unregisters that trigger from the
 * engine, once the base class's pre-delete step leaves no model errors.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using MelveTec;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using IManualTrigger = Pleasant.Processing.IManualTrigger;

namespace Pleasant.Processing.Mvc.Controllers
{
    [OverrideableRoute("{action}")]
    [RouteArea("Processing")]
    [RoutePrefix("ManualTriggerGrid")]
    [Permission("ECF4EE38-3D08-4A29-92E6-19E45C2C3D91")]
    public class ManualTriggerGridController : KendoGridController<Models.VMManualTrigger_GridEntry, IManualTrigger>
    {
        private readonly IProcessingEngine _engine;

        #region Constructors
        public ManualTriggerGridController(IProcessingEngine engine)
        {
            if (engine == null) throw new System.ArgumentNullException("engine");
            _engine = engine;
        }
        #endregion

        protected override System.Linq.IQueryable<IManualTrigger> Query(DataRepository repo)
        {
            return _engine.List<IManualTrigger>().AsQueryable();
        }

        protected override JsonResult ExecuteDestroy(DataSourceRequest request, Models.VMManualTrigger_GridEntry vm)
        {
            // The trigger is looked up in the engine by the row's Id, so the delete acts on the
            // engine's instance and not on the posted grid data.
            var trigger = _engine.Single<IManualTrigger>(vm.Id);

            OnBeforeDelete(trigger);
            // Any model error present after OnBeforeDelete goes back to the grid as a data source
            // result, and the trigger stays registered.
            if (!ModelState.IsValid)
                return Json(ModelState.ToDataSourceResult());

            _engine.Unregister(trigger);

            OnAfterChange();
            return Json(new { });
        }
    }
}
