/*
 * Gives three sync modes, each labelled from the localized resource class; all three defaults
 * classes use Automatic for both fields and groups.
 */
using System.ComponentModel.DataAnnotations;
using BeltaTor.Localization;

namespace BeltaTor.DirectoryServices
{
    public enum DirectorySyncStatus
    {
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "Automatic")]
        Automatic = 0,
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "Import")]
        Import = 1,
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "Manual")]
        Manual = 2,
    }
}
