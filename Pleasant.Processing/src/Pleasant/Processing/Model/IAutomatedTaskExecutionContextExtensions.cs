/*
 * Runs a task by chaining its actions, so that each processor receives the previous one's output
 * as its input. A RunningExecutionLog is pushed to the context before the first action, after each
 * completed action and once more in finally, whether the run succeeds or throws.
 */
using System;
using Newtonsoft.Json;
using Pleasant.Extensions;
using Pleasant.Logging;

namespace Pleasant.Processing.Model
{
    public static class IAutomatedTaskExecutionContextExtensions
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public static void Execute(this IAutomatedTaskExecutionContext context, IEnumerableDataSourceFactory data)
        {
            // The log gets one pending entry per action up front; entries are later matched by
            // reference, so Actions must yield the same instances on both enumerations.
            var log = new RunningExecutionLog(context.Actions);
            context.UpdateLog(log);

            IAutomatedTaskExecutionAction currentAction = null;

            try
            {
                foreach (var action in context.Actions)
                {
                    currentAction = action;

                    Log.DebugFormat("Beginning Execution of Processor {0}", action.Processor?.GetType().FullName);
                    // A null processor returns null, and that null becomes the next action's
                    // input.
                    data = action.Execute(data);

                    log.MarkComplete(action);
                    context.UpdateLog(log);
                }

                Log.DebugFormat("Task {0} Execution of Complete", context.Name);
            }
            catch (Exception e)
            {
                // With no current action, as when enumerating Actions throws, no entry is marked;
                // the exception is rethrown either way.
                if (currentAction != null)
                    log.MarkError(currentAction, e);
                throw;
            }
            finally
            {
                try
                {
                    // Save log
                    context.UpdateLog(log);
                }
                catch (Exception e)
                {
                    Log.Error("Unable to save execution history: " + Environment.NewLine + JsonConvert.SerializeObject(log), e);
                }
            }
        }

        public static IEnumerableDataSourceFactory Execute(this IAutomatedTaskExecutionAction action, IEnumerableDataSourceFactory dataSourceFactory)
        {
            if (action == null)
                return null;

            return action.Processor?.Execute(action.Parameters, dataSourceFactory);
        }
    }
}
