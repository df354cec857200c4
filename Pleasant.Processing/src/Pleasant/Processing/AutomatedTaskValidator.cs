/*
 * Checks an automated task configuration and suggests which actions can follow. Validate yields
 * its problems one at a time: a blank name, a missing or malformed cron expression on an enabled
 * scheduled task, an unresolved trigger, an enabled task with no actions, and a broken action
 * chain. Both methods walk the actions in order, feeding each processor's YieldsFor result in as
 * the next step's input type. The walk starts from the trigger's DataType, or from null when there
 * is no trigger. NextActions returns the processors that accept the chain's final type, or nothing
 * when the chain breaks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pleasant;
using Pleasant.Extensions;
using Pleasant.Processing.Model;
using Quartz;

namespace Pleasant.Processing
{
    public class AutomatedTaskValidator : IAutomatedTaskValidator
    {
        /// <summary>
        /// Because this is an iterator, these argument checks run only when enumeration starts, not
        /// at the call itself.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(IAutomatedTask config, Func<Type, ITrigger> triggerResolver, Func<Type, IProcessor> processorResolver)
        {
            if (config == null)
                throw new ArgumentNullException("config");
            if (processorResolver == null)
                throw new ArgumentNullException("processorResolver");
            if (triggerResolver == null)
                throw new ArgumentNullException("triggerResolver");

            if (String.IsNullOrWhiteSpace(config.Name))
                yield return new ValidationResult(
                    "A task name must be provided", "Name".ToEnumerable());

            // Disabled tasks and triggered tasks skip the cron checks entirely.
            if (config.Enabled && config.TriggerMode == AutomatedTaskTriggerMode.Scheduled)
            {
                if (String.IsNullOrWhiteSpace(config.CronExpression))
                    yield return new ValidationResult(
                        "A schedule (CRON) expression is required for scheduled tasks.", "CronExpression".ToEnumerable());
                else
                {
                    // The error is captured and yielded outside the try because C# forbids yield
                    // return inside a try block that has a catch.
                    String expressionError = null;
                    try
                    {
                        CronExpression.ValidateExpression(config.CronExpression);
                    }
                    catch (FormatException ex)
                    {
                        expressionError = ex.Message;
                    }
                    if (expressionError != null)
                        yield return new ValidationResult(
                            "The schedule (CRON) expression is invalid. " + expressionError, "CronExpression".ToEnumerable());
                }
            }

            // The trigger stays null in scheduled mode, so the chain then starts with a null input
            // type and the label "the scheduled trigger".
            ITrigger trigger = null;
            if (config.TriggerMode == AutomatedTaskTriggerMode.Triggered)
            {
                trigger = triggerResolver(config.Trigger);
                if (trigger == null)
                    yield return new ValidationResult("A valid trigger is required.", "Trigger".ToEnumerable());
            }

            if (config.Enabled && !config.Actions.Any())
                yield return new ValidationResult("At least one action is required.", "Actions".ToEnumerable());

            Type inputDataType = trigger?.DataType;
            String inputActionName = trigger?.Name ?? "the scheduled trigger";
            var actions = config.Actions.ToList();
            for (int i = 0; i < actions.Count; i++)
            {
                // A null processor stops the walk, because later steps cannot be checked without
                // knowing this step's output type.
                var processor = processorResolver(actions[i].Processor);
                if (processor == null)
                {
                    yield return new ValidationResult(
                        String.Format("An action must be selected for step {0} of {1}.", i + 1, actions.Count), "Actions".ToEnumerable());
                    break;
                }
                
                // Parameters must match the exact runtime type; when both ParameterType and
                // Parameters are null, they compare equal and no error is raised.
                if (processor.ParameterType != actions[i].Parameters?.GetType())
                    yield return new ValidationResult(
                        String.Format("{0} (step {1} of {2}) is missing parameters.", processor.Name, i + 1, actions.Count), "Actions".ToEnumerable());

                if (!processor.Accepts(inputDataType))
                {
                    yield return new ValidationResult(
                        String.Format("{0} (step {1} of {2}) cannot follow {3}.", processor.Name, i + 1, actions.Count, inputActionName), "Actions".ToEnumerable());
                    // Once a step rejects its input, the types flowing into later steps are
                    // undefined, so checking stops here.
                    break;
                }

                // Example: if the trigger yields string and this processor turns string into X,
                // then the next step must accept X.
                inputDataType = processor.YieldsFor(inputDataType);
                inputActionName = processor.Name;
            }
        }

        /// <summary>
        /// Unlike Validate, this returns a materialized list and does not check triggerResolver for
        /// null.
        /// </summary>
        public IEnumerable<IAutomatedTaskActionDetail> NextActions(IAutomatedTask config, Func<Type, ITrigger> triggerResolver, Func<IEnumerable<IProcessor>> processorsResolver)
        {
            if (config == null)
                throw new ArgumentNullException("config");
            if (processorsResolver == null)
                throw new ArgumentNullException("processorsResolver");

            Type inputDataType = triggerResolver(config.Trigger)?.DataType;
            var allProcessors = processorsResolver();

            bool broken = false;
            foreach (var action in config.Actions)
            {
                // SingleOrDefault throws if more than one resolved processor has the same type.
                var processor = allProcessors.SingleOrDefault(p => p.GetType() == action.Processor);
                if (processor == null || !processor.Accepts(inputDataType))
                {
                    broken = true;
                    break;
                }

                inputDataType = processor.YieldsFor(inputDataType);
            }

            IEnumerable<IAutomatedTaskActionDetail> actions = Enumerable.Empty<IAutomatedTaskActionDetail>();
            // Any unresolved or rejecting step leaves the result empty, so nothing is offered
            // after a broken chain.
            if (!broken)
                actions = allProcessors
                    .Where(p => p.Accepts(inputDataType))
                    .Select(p => AutomatedTaskActionDetail.Init(p, inputDataType))
                    .OrderBy(p => p.Name)
                    .ToList();

            return actions;
        }
    }
}
