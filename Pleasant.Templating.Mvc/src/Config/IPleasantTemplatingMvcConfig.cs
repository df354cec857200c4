/*
 * Contract for the templating settings: whether template images are shared, and the root folder
 * that holds them.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Templating.Mvc.Config
{
    [Injectable]
    public interface IPleasantTemplatingMvcConfig
    {
        bool SharedTemplateImages { get; }
        string TemplateImgRootFolder { get; }


    }
}
