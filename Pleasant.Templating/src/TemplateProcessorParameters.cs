using System;
using Pleasant.Extensions;

namespace Pleasant.Templating
{
    public class TemplateProcessorParameters
    {
        /// <summary>
        /// Parameterless constructor satisfies the new() constraint on TemplateProcessor.
        /// </summary>
        public TemplateProcessorParameters()
        {
        }

        /// <summary>
        /// Sets only the id; the type names stay null, so a failed load falls back to null types.
        /// </summary>
        public TemplateProcessorParameters(Guid? templateInstanceId)
        {
            TemplateInstanceId = templateInstanceId;
        }

        public TemplateProcessorParameters(Type templateLayoutType, Type templateDataType)
        {
            // The layout type is required, but the data type may be null for templates without
            // data.
            if (templateLayoutType == null)
            {
                throw new ArgumentNullException("templateLayoutType");
            }
            // Stored as a name string so Execute can resolve it again with Type.GetType.
            TemplateLayoutType = templateLayoutType.SimpleAssemblyQualifiedName();
            if (templateDataType != null)
            {
                TemplateDataType = templateDataType.SimpleAssemblyQualifiedName();
            }
        }

        /// <summary>
        /// Gets/Sets the template layout type associated with the template processing.
        /// </summary>
        public string TemplateLayoutType { get; set; }

        /// <summary>
        /// Gets/Sets the template data type associated with the template processing.
        /// </summary>
        public string TemplateDataType { get; set; }

        /// <summary>
        /// Gets/Sets a template instance id to load the template from.
        /// </summary>
        public Guid? TemplateInstanceId { get; set; }
    }
}
