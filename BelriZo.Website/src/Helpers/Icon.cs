using BelriZo.Website.Areas.Admin.Models;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Website.Helpers
{
    public static class Icon
    {
        /// <summary>
        /// Returns a fully qualified path to the Credential Icon PNG file.
        /// </summary>
        public static string CredentialIconPath()
        {
            // The file name is IconType.Credential formatted as text plus ".png", under "/icons".
            return Vfs.PathCombine("/icons", string.Format("{0}.png", VMAppearanceSettings.IconType.Credential));
        }

        /// <summary>
        /// Returns a fully qualified path to the Group Icon PNG file.
        /// </summary>
        public static string GroupIconPath()
        {
            return Vfs.PathCombine("/icons", string.Format("{0}.png", VMAppearanceSettings.IconType.Group));
        }

        /// <summary>
        /// Returns if the custom group logo exists
        /// </summary>
        public static bool HasGroupIcon()
        {
            // True only when the group icon file exists at GroupIconPath.
            return Vfs.FileExists(GroupIconPath());
        }

        /// <summary>
        /// Returns if the custom credential logo exists
        /// </summary>
        public static bool HasCredentialIcon()
        {
            return Vfs.FileExists(CredentialIconPath());
        }
    }
}
