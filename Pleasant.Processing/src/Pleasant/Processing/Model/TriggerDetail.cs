using Pleasant.Extensions;

namespace Pleasant.Processing.Model
{
    /// <summary>
    /// Display description of a trigger instance, keeping its short assembly-qualified type name.
    /// </summary>
    public class TriggerDetail : ITriggerDetail
    {
        /// <summary>
        /// Gets the type name.
        /// </summary>
        /// <value>
        /// The type name.
        /// </value>
        public string Type { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; private set; }

        /// <summary>
        /// A null instance maps to null rather than an empty detail.
        /// </summary>
        public static ITriggerDetail FromTrigger(ITrigger instance)
        {
            return instance == null ? null : new TriggerDetail
                                             {
                                                 Type = instance.GetType().SimpleAssemblyQualifiedName(),
                                                 Name = instance.Name,
                                                 Description = instance.Description
                                             };
        }
    }
}
