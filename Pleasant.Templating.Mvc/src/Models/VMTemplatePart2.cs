namespace Pleasant.Templating.Mvc.Models
{
    /// <summary>
    ///     Base VM for a <see cref="HtmlContentPart" />
    /// </summary>
    public abstract class VMHtmlContentPartBase<TPart> : VMContentPartBase<TPart> where TPart : HtmlContentPart
    {
        /// <summary>
        /// Every HTML part view model turns on the preview when loaded from a model.
        /// </summary>
        protected override void DoSpecialLoadFromModel(ITemplateContent model, bool displayFieldsOnly)
        {
            base.DoSpecialLoadFromModel(model, displayFieldsOnly);
            // Set after the base load so HTML parts always show a preview, whatever the base set.
            PreviewHtml = true;
        }
    }

    /// <summary>
    /// VM for a <see cref="HtmlContentPart"/>
    /// </summary>
    public class VMHtmlContentPart : VMHtmlContentPartBase<HtmlContentPart>
    {

    }
}
