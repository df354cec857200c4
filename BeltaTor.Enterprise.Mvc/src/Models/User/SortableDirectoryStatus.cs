/*
 * Mirrors the role filter for users: each value's display name is a key into localized resources.
 */
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Enterprise.Mvc.Models.User
{
    public enum SortableDirectoryStatus
    {
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "JustDirUsers")]
        JustDir,
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "JustNonDirUsers")]
        JustNonDir
    }
}
