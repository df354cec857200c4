namespace Pleasant.Templating
{
    /// <summary>
    /// A renderable text-based part fo the template.
    /// </summary>
    public abstract class TextContentPart : ContentPart
    {
        /// <summary>
        /// CharLimit null means no limit is set.
        /// </summary>
        protected TextContentPart(int? charLimit, bool multiLine)
        {   
            // Both values are set only here and are read-only afterwards.
            CharLimit = charLimit;
            MultiLine = multiLine;
        }

        /// <summary>
        /// An (optional) character limit.
        /// </summary>
        public int? CharLimit { get; private set; }

        /// <summary>
        /// Whether the template value should support multiLine inputs.
        /// </summary>
        public bool MultiLine { get; private set; }
    }
}
