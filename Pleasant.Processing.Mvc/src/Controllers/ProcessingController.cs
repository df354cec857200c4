/*
 * Serves the Processing area pages that view, create and edit manual and scheduled triggers, show
 * a trigger's execution history and run a scheduled trigger on demand. Each GET loads a trigger
 * from the processing engine, or makes a new one through EntityFactory, and fills a view model
 * built by the injected factory. Each edit POST reloads or creates the trigger, copies the posted
 * view model into it and registers it with the engine. It may then append a processor of a named
 * type, and finally either redirects to the index or shows the editor again. RunNow chains the
 * trigger's processors and records the outcome in an execution log.
 */
using System;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using Kendo.Mvc.UI;
using Newtonsoft.Json;
using Pleasant.Core;
using Pleasant.Extensions;
using Pleasant.Processing.Mvc.Models;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ControllerBases;
using Pleasant.Web.Mvc.Navbar;
using SelviTia.Support;

namespace Pleasant.Processing.Mvc.Controllers
{
    using Navbar = Pleasant.Web.Mvc.Navbar.Navbar;

    [RouteArea("Processing")]
    [Permission("ECF4EE38-3D08-4A29-92E6-19E45C2C3D91")] 
    public class ProcessingController : PleasantController
    {
        private readonly IProcessingEngine _engine;
        private readonly Web.Mvc.ViewModel.VMBaseDynamicViewModelFactory _viewModelFactory;

        #region Constructors
        public ProcessingController(
            IProcessingEngine engine,
            Web.Mvc.ViewModel.VMBaseDynamicViewModelFactory viewModelFactory)
        {
            // Both dependencies are required, so a null stops construction at once rather than
            // failing on the first request.
            if (engine == null) throw new ArgumentNullException("engine");
            if (viewModelFactory == null) throw new ArgumentNullException("viewModelFactory");
            _engine = engine;
            _viewModelFactory = viewModelFactory;

        }
        #endregion

        [OverrideableRoute("")]
        public ActionResult Index()
        {
            Navbar.SetActiveId("navbar_processing_main");
            return View();
        }

        /// <summary>
        /// The guid constraint routes existing trigger ids here. Passing false loads all fields, so
        /// the processor list is rebuilt from the trigger.
        /// </summary>
        [OverrideableRoute("Triggered/{Id:guid}")]
        [ReadTransaction]
        public ActionResult Triggered(Guid Id)
        {
            Navbar.SetActiveId("navbar_processing_main");
            IManualTrigger trigger = _engine.Single<IManualTrigger>(Id);
            VMManualTrigger vm = _viewModelFactory.Create<VMManualTrigger>();
            vm.LoadFromModel(trigger, false);
            return View(vm);
        }

        [OverrideableRoute("Triggered/{TriggerType?}")]
        public ActionResult Triggered(string TriggerType)
        {
            Navbar.SetActiveId("navbar_processing_main");
            if (string.IsNullOrWhiteSpace(TriggerType))
            {
                AlertMessenger.Error("Processing Error", "A trigger type must be specified to create a new Triggered Action");
                return RedirectToAction("Index", "Processing", new { area = "Processing" });
            }

            // TriggerType is resolved by name with Type.GetType, which returns null for an unknown
            // name. That case sends the user back to the index with an error.
            var triggerType = Type.GetType(TriggerType);
            if (triggerType == null)
            {
                AlertMessenger.Error("Processing Error", "Unable to create a trigger of type" + TriggerType);
                return RedirectToAction("Index", "Processing", new { area = "Processing" });
            }

            // The new trigger exists only in memory for the editor; nothing is registered with the
            // engine until the form is posted.
            var trigger = EntityFactory.Create<IManualTrigger>();
            trigger.ActualTriggerType = triggerType;
            var vm = _viewModelFactory.Create<VMManualTrigger>();
            vm.LoadFromModel(trigger, false);

            return View(vm);
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [OverrideableRoute("Triggered/{Id:guid?}")]
        public ActionResult Triggered(VMManualTrigger vm, string AddAction, bool? DeleteAction)
        {
            Navbar.SetActiveId("navbar_processing_main");

            // An empty Id means the form describes a new trigger, so a fresh entity is made;
            // otherwise the engine's instance is loaded and edited in place.
            IManualTrigger trigger = (vm.Id != Guid.Empty) ? _engine.Single<IManualTrigger>(vm.Id) : EntityFactory.Create<IManualTrigger>();

            // On invalid input the view model is refreshed with display fields only (true). It
            // keeps the posted values and processors but refreshes data taken from the trigger, so
            // the editor can be shown again with its errors.
            if (!ModelState.IsValid)
            {
                vm.LoadFromModel(trigger, true);
                return View(vm);
            }

            vm.SaveToModel(trigger);

            // Register comes after SaveToModel so the engine receives the trigger with the posted
            // values applied.
            _engine.Register(trigger);

            // When AddAction names a processor type, a processor of that type is appended to the
            // trigger, and the return below keeps the user on the editor to configure it.
            if (!string.IsNullOrWhiteSpace(AddAction))
            {
                var processorType = Type.GetType(AddAction);
                IProcessorInstance processor = EntityFactory.Create<IProcessorInstance>();
                processor.ActualProcessorType = processorType;
                trigger.Processors.Add(processor);
            }

            // Reloading all fields and clearing ModelState makes the form show the trigger as
            // saved, including any appended processor. MVC helpers would otherwise prefer the
            // posted values held in ModelState.
            vm.LoadFromModel(trigger, false);
            this.ModelState.Clear();

            AlertMessenger.Success("Saved triggered action: " + vm.Name);

            // Example: a plain save (AddAction null, DeleteAction null) redirects to the index,
            // while an AddAction value or DeleteAction true shows the editor again.
            return (AddAction == null && DeleteAction != true) ? 
                RedirectToAction("Index", "Processing", new { area = "Processing" }) : 
                View(vm);
        }

        [OverrideableRoute("Scheduled/{Id:guid?}")]
        [ReadTransaction]
        public ActionResult Scheduled(Guid? Id)
        {
            Navbar.SetActiveId("navbar_processing_main");
            // With no Id an editor for a new scheduled trigger is shown; with an Id the engine's
            // trigger is loaded.
            IScheduledTrigger trigger = (Id == null) ? EntityFactory.Create<IScheduledTrigger>() : _engine.Single<IScheduledTrigger>(Id.Value);
            VMScheduledTrigger vm = _viewModelFactory.Create<VMScheduledTrigger>();
            vm.LoadFromModel(trigger, false);
            return View(vm);
        }


        [ValidateAntiForgeryToken]
        [OverrideableRoute("Scheduled/{id:guid?}")]
        [HttpPost]
        public ActionResult Scheduled(VMScheduledTrigger vm, string AddAction, bool? DeleteAction)
        {
            Navbar.SetActiveId("navbar_processing_main");
            // Same flow as the manual trigger POST: reload or create, validate, save, register,
            // optionally append a processor, then redirect or redisplay.
            IScheduledTrigger trigger = (vm.Id != Guid.Empty) ? _engine.Single<IScheduledTrigger>(vm.Id) : EntityFactory.Create<IScheduledTrigger>();

            if (!ModelState.IsValid)
            {
                vm.LoadFromModel(trigger, true);
                return View(vm);
            }

            vm.SaveToModel(trigger);

            _engine.Register(trigger);

            if (!string.IsNullOrWhiteSpace(AddAction))
            {
                var processorType = Type.GetType(AddAction);
                IProcessorInstance processor = EntityFactory.Create<IProcessorInstance>();
                processor.ActualProcessorType = processorType;
                trigger.Processors.Add(processor);
            }

            vm.LoadFromModel(trigger, false);
            this.ModelState.Clear();

            AlertMessenger.Success("Saved scheduled action: " + vm.Name);

            return (AddAction == null && DeleteAction != true) ? 
                RedirectToAction("Index", "Processing", new { area = "Processing" }) : 
                View(vm);
        }

        [HttpGet]
        [OverrideableRoute("ExecutionHistory/{id:guid}")]
        public ActionResult ExecutionHistory(Guid id)
        {
            Navbar.SetActiveId("navbar_processing_main");
            // Loaded as ITriggerInstance, so the page can show the history of whatever trigger the
            // engine returns for this id.
            var trigger = _engine.Single<ITriggerInstance>(id);

            var vm = Models.VMExecutionHistory.FromModel(trigger);
            return View(vm);
        }

        /// <summary>
        /// Class-wide logger that RunNow uses to record lookup, execution and log-saving failures.
        /// </summary>
        private static readonly Logging.ILog Log = Logging.LogManager.GetCurrentClassLogger();
        
        [OverrideableRoute("RunNow/{id:guid?}")]
        [HttpPost]
        [ValidateAntiForgeryToken]
        public PartialViewResult RunNow(Guid? id)
        {
            // get trigger - AND
            // create execution log (needed for both success and failure cases)
            IScheduledTrigger trigger = null;
            IProcessorInstance processorInstance = null;
            ExecutionLog executionLog = null;
            try
            {
                // A null id becomes Guid.Empty. Any failure from the lookup or from creating the
                // log is reported as "Action not Found", and no processor runs.
                trigger = _engine.Single<IScheduledTrigger>(id.GetValueOrDefault());
                executionLog = new ExecutionLog(trigger);
            }
            catch (Exception ex)
            {
                Log.Error("Error starting action manually: " + id, ex);
                AlertMessenger.Exception("Action not Found", ex, true);
                return PartialView("LayoutTemplates/_AlertPartial");
            }

            try
            {
                // Each processor gets the previous processor's result as its input, and the first
                // gets null, so the order of trigger.Processors is the pipeline order. Example:
                // with processors A then B, A runs with null and B runs with A's result.
                IEnumerableDataSourceFactory ret = null;
                foreach (var processor in trigger.Processors)
                {
                    // processorInstance holds the processor currently running, so the catch can
                    // record the error against it.
                    processorInstance = processor;
                    ret = processor.Instance.Execute(processor.ParameterObject, ret);
                    executionLog.MarkComplete(processorInstance);
                }
                // LastCompletedDate is updated and registered only when every processor returned
                // without throwing.
                trigger.LastCompletedDate = Dtz.NowAndHere.DTO;
                _engine.Register(trigger);

            }
            catch (Exception ex)
            {
                // A thrown exception stops the remaining processors. It is logged and marked on
                // the current processor but not rethrown, so the log panel is still returned.
                Log.Error("Error executing action " + trigger.Name + " manually", ex);
                if (processorInstance != null)
                {
                    executionLog.MarkError(processorInstance, ex);
                }
            }
            finally
            {
                // The log is attached in finally, so successful and failed runs both keep a
                // record. If saving it fails, that is only logged, with the execution log
                // serialized to JSON so its contents still appear in the log output.
                try
                {
                    if (trigger != null)
                    {
                        trigger.AddExecutionLog(executionLog);
                        _engine.Register(trigger);
                    }
                }
                catch (Exception ex)
                {
                    Log.Error("Error updating execution log after manual run." + System.Environment.NewLine + JsonConvert.SerializeObject(executionLog), ex);
                }
            }
            return PartialView("_ExecutionLogPanel", Models.VMExecutionLog.FromModel(executionLog));
        }

    }
}
