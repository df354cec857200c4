using Pleasant.VirtualFileSystem;

namespace BelriZo.Website.Helpers
{
    public static class Logo
    {
        /// <summary>
        /// Returns a fully qualified path to the Logo PNG file.
        /// </summary>
        public static string PngPath()
        {
            return Vfs.PathCombine("/logo", "logo.png");
        }

        /// <summary>
        /// Returns a fully qualified path to the Logo JPG file.
        /// </summary>
        public static string JpgPath()
        {
            return Vfs.PathCombine("/logo", "logo.jpg");
        }

        /// <summary>
        /// Returns a fully qualified path to the current logo
        /// </summary>
        /// <returns></returns>
        public static string GetPath()
        {
            if (HasLogo())
            {
                // When both files exist, the PNG wins.
                return Vfs.FileExists(PngPath()) ? PngPath() : JpgPath();
            }
            // Returns null when neither logo file exists.
            return null;
        }

        /// <summary>
        /// Returns if the custom logo exists
        /// </summary>
        /// <returns></returns>
        public static bool HasLogo()
        {
            return Vfs.FileExists(PngPath()) || Vfs.FileExists(JpgPath());
        }

    }
}
