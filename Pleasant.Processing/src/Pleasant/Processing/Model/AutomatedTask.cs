using System;
using System.Collections.Generic;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace Pleasant.Processing.Model
{
    /// <summary>
    /// Editable settings for an automated task. The trigger type is kept as a string name and
    /// resolved through the IAutomatedTask view.
    /// </summary>
    public class AutomatedTask : IAutomatedTask
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public Guid Id { get; set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="AutomatedTask"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets the trigger mode.
        /// </summary>
        /// <value>
        /// The trigger mode.
        /// </value>
        public AutomatedTaskTriggerMode TriggerMode { get; set; }

        /// <summary>
        /// Gets the cron expression.
        /// </summary>
        /// <value>
        /// The cron expression.
        /// </value>
        public string CronExpression { get; set; }

        /// <summary>
        /// Gets the <see cref="Type.AssemblyQualifiedName" /> of the trigger type.
        /// </summary>
        /// <value>
        /// The type of the trigger.
        /// </value>
        public string Trigger { get; set; }

        /// <summary>
        /// Typed view of Trigger. Assigning null clears the stored name.
        /// </summary>
        public Type TriggerType
        {
            get { return ((IAutomatedTask)this).Trigger; }
            set { Trigger = value?.SimpleAssemblyQualifiedName(); }
        }

        /// <summary>
        /// Yields null when the name is blank or when Type.GetType cannot load the type. Only the
        /// Triggered mode uses a trigger type.
        /// </summary>
        Type IAutomatedTask.Trigger => (!string.IsNullOrWhiteSpace(Trigger) ? Type.GetType(Trigger) : null);

        /// <summary>
        /// Steps run in list order. The list is created once and never replaced, so callers add to
        /// it or clear it in place.
        /// </summary>
        public IList<AutomatedTaskAction> Actions { get; } = new List<AutomatedTaskAction>();

        /// <summary>
        /// Exposes the same list through the interface, typed as the read-only action contract.
        /// </summary>
        IEnumerable<IAutomatedTaskAction> IAutomatedTask.Actions => Actions;
    }
}
