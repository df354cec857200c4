/*
 * Read-only view models that turn a trigger's execution history into plain data for display. The
 * history model takes the trigger's Id and Name through model maps and adds a list of log models,
 * each holding its entry models. The static FromModel methods copy fields one to one and
 * materialize lists with ToList, so views get fixed snapshots rather than deferred queries over
 * the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Pleasant.Core;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.ViewModel;

namespace Pleasant.Processing.Mvc.Models
{
    [ReadOnly(true)]
    public class VMExecutionHistory : VMBase<VMExecutionHistory, ITriggerInstance>
    {
        /// <summary>
        /// These maps copy Id and Name from the trigger; History has no map and is filled in
        /// DoSpecialLoadFromModel.
        /// </summary>
        private ModelMap IdMap = ModelMap(m => m.Id);
        private ModelMap NameMap = ModelMap(m => m.Name);

        public VMExecutionHistory() : base(true)
        {
        }

        public string Name { get; set; }
        public IEnumerable<VMExecutionLog> History { get; set; }

        protected override void DoSpecialLoadFromModel(ITriggerInstance model, bool displayFieldsOnly)
        {
            History = VMExecutionLog.FromModel(model.GetExecutionHistory());
        }
    }

    [ReadOnly(true)]
    public class VMExecutionLog
    {
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset? CompleteDate { get; set; }
        public string RunningTime { get; set; }
        public bool HasError { get; set; }
        public IEnumerable<VMExecutionLogEntry> Entries { get; set; }

        public static VMExecutionLog FromModel(IExecutionLog log)
        {
            // RunningTime is read once; a null value is shown as "--", and any other value is
            // formatted with ToStringHMMSS.
            var runningTime = log.RunningTime;
            return new VMExecutionLog()
            {
                StartDate = log.StartDate,
                CompleteDate = log.CompleteDate,
                HasError = log.HasError,
                RunningTime = (runningTime != null ? runningTime.Value.ToStringHMMSS() : "--"),
                Entries = VMExecutionLogEntry.FromModel(log.Entries)
            };
        }

        public static IEnumerable<VMExecutionLog> FromModel(IEnumerable<IExecutionLog> history)
        {
            // The method group resolves to the single-log overload, and ToList runs the mapping
            // here, once per log.
            return history.Select(FromModel).ToList();
        }
    }

    [ReadOnly(true)]
    public class VMExecutionLogEntry
    {
        public string ProcessorType { get; set; }
        public string Name { get; set; }
        public string ParameterData { get; set; }
        public DateTimeOffset? EndDate { get; set; }
        public bool HasError { get; set; }
        public string ErrorDetail { get; set; }

        public static VMExecutionLogEntry FromModel(IExecutionLogEntry logEntry)
        {
            return new VMExecutionLogEntry()
            {
                ProcessorType = logEntry.ProcessorType,
                Name = logEntry.Name,
                ParameterData = logEntry.ParameterData,
                EndDate = logEntry.EndDate,
                HasError = logEntry.HasError,
                ErrorDetail = logEntry.ErrorDetail
            };
        }

        public static IEnumerable<VMExecutionLogEntry> FromModel(IEnumerable<IExecutionLogEntry> logEntries)
        {
            // ToList copies each entry now, so later changes to the log's entries do not alter
            // this view model.
            return logEntries.Select(FromModel).ToList();
        }
    }
}
