using System.Collections.Generic;

namespace Pleasant.Templating
{
    /// <summary>
    /// A drop-down list of a template.
    /// </summary>
    public abstract class SelectListContentPart : ContentPart
    {
        /// <summary>
        /// Subclasses supply the list items as key/value pairs.
        /// </summary>
        public abstract IDictionary<string, string> SelectListItems { get; }

        protected SelectListContentPart() { }
    }
}
