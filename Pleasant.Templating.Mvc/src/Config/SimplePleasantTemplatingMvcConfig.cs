/*
 * Holds the templating settings unchanged: the constructor stores both values and the private
 * setters keep them fixed afterwards; DefaultModule builds one with shared images and a
 * "Templating" root.
 */
namespace Pleasant.Templating.Mvc.Config
{
    public class SimplePleasantTemplatingMvcConfig : IPleasantTemplatingMvcConfig
    {
        public bool SharedTemplateImages { get; private set; }
        public string TemplateImgRootFolder { get; private set; }

        public SimplePleasantTemplatingMvcConfig(bool sharedTemplateImages, string templateImgRootFolder)
        {
            SharedTemplateImages = sharedTemplateImages;
            TemplateImgRootFolder = templateImgRootFolder;
        }
    }
}
