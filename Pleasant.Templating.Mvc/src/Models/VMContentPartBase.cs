namespace Pleasant.Templating.Mvc.Models
{
    /// <summary>
    ///     Base VM for any template part that implements <see cref="ContentPart" />
    /// </summary>
    public abstract class VMContentPartBase<TPart> : VMTemplatePart<TPart> where TPart : ContentPart
    {
    }
}
