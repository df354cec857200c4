/*
 * Tracks a task run in memory. One entry per action is created up front in action order, then
 * stamped with an end time on completion, or with an end time and error text on failure.
 * CompleteDate, HasError and RunningTime are worked out from the entries on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Pleasant.Core;
using Pleasant.Extensions;

namespace Pleasant.Processing.Model
{
    public class RunningExecutionLog : IExecutionLog
    {
        private readonly List<RunningExecutionLogEntry> _entries = new List<RunningExecutionLogEntry>();

        public RunningExecutionLog(IEnumerable<IAutomatedTaskExecutionAction> actions)
        {
            if (actions == null)
                throw new ArgumentNullException(nameof(actions));

            StartDate = Dtz.NowAndHere.DTO;
            actions.ForEach(x => _entries.Add(new RunningExecutionLogEntry(x)));
        }

        public DateTimeOffset StartDate { get; }

        /// <summary>
        /// Set only once the last entry has ended without error: with three actions and two done,
        /// the last EndDate is still null; with no actions, LastOrDefault is null and so is the
        /// result.
        /// </summary>
        public DateTimeOffset? CompleteDate => _entries.LastOrDefault()?.HasError == false
                                                       ? _entries.Last().EndDate
                                                       : (DateTimeOffset?)null;

        public bool HasError => Entries.Any(x => x.HasError);

        public TimeSpan? RunningTime
        {
            get
            {
                // Max over an empty sequence of nullable dates gives null, so this stays null
                // until some entry ends.
                var lastDate = Entries.Where(x => x.EndDate.HasValue).Max(x => x.EndDate);
                return lastDate.HasValue ? lastDate.Value - StartDate : (TimeSpan?)null;
            }
        }

        public IEnumerable<IExecutionLogEntry> Entries => _entries.AsReadOnly();

        public void MarkComplete(IAutomatedTaskExecutionAction action)
        {
            FindMatch(action).Complete();
        }

        public void MarkError(IAutomatedTaskExecutionAction action, Exception e)
        {
            FindMatch(action).Error(e);
        }

        private RunningExecutionLogEntry FindMatch(IAutomatedTaskExecutionAction action)
        {
            // Matched by reference; an unknown action throws below, and an action listed twice
            // makes SingleOrDefault throw.
            var entry = _entries.SingleOrDefault(x => x.Action == action);
            if (entry == null)
                throw new InvalidOperationException("No logging entry for " + action.Processor.GetType().SimpleAssemblyQualifiedName());

            return entry;
        }
    }

    internal class RunningExecutionLogEntry : IExecutionLogEntry
    {
        public RunningExecutionLogEntry(IAutomatedTaskExecutionAction action)
        {
            Action = action ?? throw new ArgumentNullException(nameof(action));
        }

        internal void Complete()
        {
            EndDate = Dtz.NowAndHere.DTO;
        }

        internal void Error(Exception e)
        {
            EndDate = Dtz.NowAndHere.DTO;
            ErrorDetail = e.ToString();
        }

        internal IAutomatedTaskExecutionAction Action { get; }

        public string ProcessorType => Action.Processor.GetType().SimpleAssemblyQualifiedName();

        public string Name => Action.Processor.Name;

        /// <summary>
        /// Serialized to JSON on every read; null parameters stay null.
        /// </summary>
        public string SerializedParameters => Action.Parameters != null ? JsonConvert.SerializeObject(Action.Parameters) : null;

        public DateTimeOffset? EndDate { get; private set; }

        /// <summary>
        /// An entry counts as failed exactly when Error has stored non-empty detail text.
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty(ErrorDetail);

        public string ErrorDetail { get; private set; }
    }
}
