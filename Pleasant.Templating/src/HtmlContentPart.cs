namespace Pleasant.Templating
{
    /// <summary>
    /// The HTML body of a template.
    /// </summary>
    public abstract class HtmlContentPart : ContentPart
    {
        /// <summary>
        /// HTML parts carry no character limit or line setting, unlike text parts.
        /// </summary>
        protected HtmlContentPart() { }
    }
}
