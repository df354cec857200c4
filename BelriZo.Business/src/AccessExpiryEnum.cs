/*
 * Enumerates the access expiry choices. Each member's display name is a localized resource whose
 * key does not always match the member name, for example NoExpire maps to "DoNotExpire".
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Business
{
    public enum AccessExpiryEnum
    {
        [Display(ResourceType = typeof(BelriZo_Website_Resources),
            Name = "DoNotExpire")]
        NoExpire = 0,

        [Display(ResourceType = typeof(BelriZo_Website_Resources),
            Name = "ExpireAfter")]
        ExpireAfter = 1,

        [Display(ResourceType = typeof(BelriZo_Website_Resources),
            Name = "ExpireOn")]
        ExpireOn = 2
    }
}
