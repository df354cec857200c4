namespace Pleasant.Templating
{
    /// <summary>
    /// A renderable text-based part of the template that is not standardized between connectors.
    /// </summary>
    public abstract class DestinationContentPart : TextContentPart
    {
        /// <summary>
        /// Destination parts are always single-line; only the limit varies per connector.
        /// </summary>
        protected DestinationContentPart(int? charLimit) : base(charLimit, false)
        {
        }
    }

    /// <summary>
    /// A renderable text-based part of the template that is standardized between connectors.
    /// </summary>
    public abstract class SubjectContentPart : TextContentPart
    {
        /// <summary>
        /// Subjects are single-line, and with no argument they have no character limit.
        /// </summary>
        protected SubjectContentPart(int? charLimit = null) : base(charLimit, false)
        {   
        }
    }

    /// <summary>
    /// The 'simple text' body of a template with optional character limitation.
    /// </summary>
    public abstract class TextBodyContentPart : TextContentPart
    {
        /// <summary>
        /// The text body is the only text part shown here that allows multiple lines; null again
        /// means unlimited.
        /// </summary>
        protected TextBodyContentPart(int? charLimit = null) : base(charLimit, true)
        {
        }
    }
}
