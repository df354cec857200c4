/*
 * A named layout slot with default content and a rendered flag.
 */
namespace Pleasant.Templating
{
    public interface ITemplatePart
    {
        string Name { get; }
        string Description { get; }
        string DefaultContent { get; }
        bool IsRendered { get; }
    }
}
