/*
 * Records one run of a trigger's processor chain. It holds one entry per processor, created in
 * chain order at the start of the run. Each entry is marked complete or failed as its step ends,
 * and it is matched by processor instance id. Completion, error state and running time are derived
 * from the entries. Json.NET rebuilds logs through the internal constructors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Pleasant.Core.Dtz;
using Pleasant.Extensions;
using Newtonsoft.Json;
using SelviTia.Support.Wpf;

namespace Pleasant.Processing
{
    public class ExecutionLog : IExecutionLog
    {
        /// <summary>
        /// Restored entries keep InstanceId at its default value, because that property is not
        /// serialized.
        /// </summary>
        [JsonConstructor]
        internal ExecutionLog(DateTimeOffset startDate, IEnumerable<ExecutionLogEntry> entries)
        {
            StartDate = startDate;
            _entries.AddRange(entries);
        }

        public ExecutionLog(ITriggerInstance triggerInstance)
        {
            if (triggerInstance == null)
            {
                throw new ArgumentNullException("triggerInstance");
            }

            // No entry has an end date until MarkComplete or MarkError is called for it.
            StartDate = NowAndHere.DTO;
            triggerInstance.Processors.ForEach(x => _entries.Add(new ExecutionLogEntry(x)));
        }

        [JsonIgnore]
        public DateTimeOffset? CompleteDate
        {
            get
            {
                // A chain with no processors has no completion date. The run counts as complete
                // only once the last step has ended without error.
                ExecutionLogEntry lastItem = _entries.LastOrDefault();
                return lastItem == null || !lastItem.EndDate.HasValue || lastItem.HasError
                    ? null
                    : lastItem.EndDate;
            }
        }

        public DateTimeOffset StartDate { get; private set; }

        public bool HasError
        {
            get { return Entries.Any(x => x.HasError); }
        }

        public TimeSpan? RunningTime
        {
            get
            {
                // With an error, the time runs from StartDate to the end of the first failed
                // entry. Otherwise it stays null until CompleteDate is set. Example: a run started
                // at t whose second step fails at t+3 minutes gives 3 minutes, even if later
                // entries never ran.
                return HasError
                    ? _entries.First(x => x.EndDate.HasValue && x.HasError).EndDate.Value - StartDate
                    : CompleteDate - StartDate;
            }
        }

        #region IExecutionLog Members

        public IEnumerable<IExecutionLogEntry> Entries
        {
            // The read-only wrapper stops callers from adding or removing entries. The entries
            // themselves change only through the internal Complete and Error methods.
            get { return _entries.AsReadOnly(); }
        }

        public void MarkComplete(IProcessorInstance processorInstance)
        {
            FindMatch(processorInstance.Id).Complete();
        }

        public void MarkError(IProcessorInstance processorInstance, Exception e)
        {
            FindMatch(processorInstance.Id).Error(e);
        }

        [JsonIgnore] private readonly List<ExecutionLogEntry> _entries = new List<ExecutionLogEntry>();

        protected ExecutionLogEntry FindMatch(Guid processorInstanceId)
        {
            // SingleOrDefault also throws when two entries share this id.
            ExecutionLogEntry entry = _entries.SingleOrDefault(x => x.InstanceId == processorInstanceId);
            if (entry == null)
            {
                throw new InvalidOperationException("History enties does not contain a value for " + processorInstanceId);
            }
            return entry;
        }

        #endregion

        public class ExecutionLogEntry : IExecutionLogEntry
        {
            [JsonConstructor]
            internal ExecutionLogEntry(string processorType,
                                       string name,
                                       string parameterData,
                                       DateTimeOffset? endDate,
                                       string errorDetail)
            {
                this.ProcessorType = processorType;
                this.Name = name;
                this.ParameterData = parameterData;
                this.EndDate = endDate;
                this.ErrorDetail = errorDetail;
            }

            internal ExecutionLogEntry(IProcessorInstance processorInstance)
            {
                if (processorInstance == null)
                {
                    throw new ArgumentNullException("processorInstance");
                }
                // InstanceId is the key that FindMatch uses to connect MarkComplete and MarkError
                // to this entry.
                InstanceId = processorInstance.Id;
                ProcessorType = processorInstance.ProcessorType;
                // Name comes from the processor behind the instance, not from the instance itself.
                Name = processorInstance.Instance.Name;
                ParameterData = processorInstance.SerializedParameterObject;
            }

            [JsonIgnore]
            internal Guid InstanceId { get; private set; }

            #region IExecutionLogEntry Members

            public string ProcessorType { get; private set; }

            public string Name { get; private set; }

            public string ParameterData { get; private set; }

            public DateTimeOffset? EndDate { get; private set; }

            public bool HasError
            {
                // Error fills ErrorDetail with the full exception text, so any entry passed to
                // Error counts as failed.
                get { return !string.IsNullOrEmpty(ErrorDetail); }
            }

            public string ErrorDetail { get; private set; }

            internal void Complete()
            {
                // Sets only the end time and leaves ErrorDetail unchanged.
                EndDate = NowAndHere.DTO;
            }

            internal void Error(Exception e)
            {
                EndDate = NowAndHere.DTO;
                ErrorDetail = e.ToString();
            }

            #endregion
        }
    }
}
