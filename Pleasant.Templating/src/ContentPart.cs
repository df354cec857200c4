namespace Pleasant.Templating
{
    /// <summary>
    /// A part fo the template that renders for a given connector.
    /// </summary>
    public abstract class ContentPart : TemplatePart
    {
        /// <summary>
        /// Every content part is rendered, so IsRendered is fixed to true here.
        /// </summary>
        protected ContentPart() : base(true) { }
    }
}
