using System;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;

namespace Pleasant.Processing.Model
{
    /// <summary>
    /// Settings for one step of an automated task. The processor type is kept as a string so it can
    /// be stored, and it is resolved back to a Type on demand.
    /// </summary>
    public class AutomatedTaskAction : IAutomatedTaskAction
    {
        /// <summary>
        /// Gets or sets the <see cref="Type.AssemblyQualifiedName"/> of the automated task's <see cref="IProcessor"/> type.
        /// </summary>
        /// <value>
        /// The processor type.
        /// </value>
        public string Processor { get; set; }

        /// <summary>
        /// Typed view of Processor. Setting null clears the stored name, and reading goes through
        /// the explicit interface member below.
        /// </summary>
        public Type ProcessorType
        {
            get { return ((IAutomatedTaskAction)this).Processor; }
            set { Processor = value?.SimpleAssemblyQualifiedName(); }
        }

        /// <summary>
        /// A blank name resolves to null. A name that Type.GetType cannot load also yields null
        /// instead of throwing, so callers must check for null.
        /// </summary>
        Type IAutomatedTaskAction.Processor => !string.IsNullOrWhiteSpace(Processor) ? Type.GetType(Processor) : null;

        /// <summary>
        /// Gets or sets the parameters to be supplied to the processor when the action is executed.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        public object Parameters { get; set; }
    }
}
