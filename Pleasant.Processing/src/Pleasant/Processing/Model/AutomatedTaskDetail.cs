/*
 * Assembles a task detail from a stored task configuration, resolving its trigger and each
 * action's processor through functions the caller supplies. Input types are threaded along the
 * action chain, so each action records the type produced by the step before it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Pleasant.Extensions;
using Pleasant.Processing;
using Pleasant.Processing.Model;

namespace Pleasant.Processing.Model {
    public class AutomatedTaskDetail : IAutomatedTaskDetail {
		public Guid Id { get; internal set; }

        public string Name { get; private set; }

        public bool Enabled { get; private set; }
		
		public AutomatedTaskTriggerMode TriggerMode { get; private set; }

		public string CronExpression { get; private set; }

		public ITriggerDetail Trigger { get; private set; }

		/// <summary>
		/// Resolves the trigger's stored type name back to a Type, or gives null when there is no
		/// trigger detail or no type name.
		/// </summary>
		Type IAutomatedTask.Trigger { get { return (null != Trigger && null != Trigger.Type) ? Type.GetType(Trigger.Type) : null; } }
		IEnumerable<IAutomatedTaskAction> IAutomatedTask.Actions { get { return Actions; } }

		public IEnumerable<IAutomatedTaskActionDetail> Actions { get; private set; } = new List<IAutomatedTaskActionDetail>();

		public IEnumerable<IAutomatedTaskActionDetail> NextActions { get; private set; } = new List<IAutomatedTaskActionDetail>();

		public IEnumerable<ValidationResult> ValidationErrors { get; private set; } = new List<ValidationResult>();

		public static AutomatedTaskDetail BuildTask(IAutomatedTask config, Func<Type, ITrigger> triggerResolver, Func<Type, IProcessor> processorResolver, IEnumerable<IAutomatedTaskActionDetail> nextActions, IEnumerable<ValidationResult> validationErrors) {
			// A null config returns null before the resolvers are checked, so null resolvers only
			// throw when there is a task to build.
			if (null == config) {
				return null;
			}
			var c = config;
			var processorResolver2 = processorResolver ?? throw new ArgumentNullException("processorResolver");
			var triggerResolver2 = triggerResolver ?? throw new ArgumentNullException("triggerResolver");
			var trigger = triggerResolver2(c.Trigger);
			var actions = new List<AutomatedTaskActionDetail>(c.Actions.Count());
			var previousInputType = trigger?.DataType;
			var actionList = c.Actions.ToList();

			for (int index = 0; index < actionList.Count; index++) {
				var action = actionList[index];
				var processor = processorResolver2(action.Processor);
				// For example, if the trigger's DataType is A and the first processor's
				// YieldsFor(A) is B, the second action is built with input B. A processor that
				// does not resolve makes the next action's input type null.
				actions.Add(AutomatedTaskActionDetail.Build(action, processor, previousInputType));
				previousInputType = processor?.YieldsFor(previousInputType);
			}

			// NextActions is stored exactly as passed, even when null, whereas a null
			// validationErrors becomes an empty sequence.
			return new AutomatedTaskDetail {
				Id = c.Id,
				Name = c.Name,
				Enabled = c.Enabled,
				TriggerMode = c.TriggerMode,
				CronExpression = c.CronExpression,
				Trigger = TriggerDetail.FromTrigger(trigger),
				Actions = actions,
				NextActions = nextActions,
				ValidationErrors = validationErrors ?? Enumerable.Empty<ValidationResult>(),
			};
		}
    }
}
