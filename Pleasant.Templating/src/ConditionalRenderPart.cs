namespace Pleasant.Templating
{
    /// <summary>
    /// Simple boolean to determine if a template should render or not.
    /// </summary>
    public class ConditionalRenderPart : TemplatePart
    {
        /// <summary>
        /// Although it is not content, this part is still rendered so its value can be read after
        /// rendering.
        /// </summary>
        public ConditionalRenderPart() : base(true) { }

        public override string Name
        {
            get { return "Conditional Render"; }
        }

        public override string Description
        {
            get { return "This field should evaluate to 'true' or 'false' (blank is true). If false, no output will be generated."; }
        }
    }
}
