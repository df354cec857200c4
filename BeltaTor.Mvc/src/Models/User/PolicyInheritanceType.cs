using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Models.User
{
    /// <summary>
    /// Where the policy that applies to a user comes from.
    /// </summary>
    public enum PolicyInheritanceType
    {
        /// <summary>
        /// Whatever global options are set as default.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.DefaultPolicy))]
        Default,

        /// <summary>
        /// Inherited from the role that the user belongs to. Actually just references Default, because roles do not have explicit policies.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.InheritedFromRole))]
        Role,

        /// <summary>
        /// Any policy specific to the user.
        /// </summary>
        [Display(ResourceType = typeof(Localization.BeltaTor_Mvc_Resources), Name = nameof(Localization.BeltaTor_Mvc_Resources.DirectPolicy))]
        Direct
    }
}
