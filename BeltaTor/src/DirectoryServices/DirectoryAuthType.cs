/*
 * Lists the three ways a directory bind can authenticate; each label comes from the localized
 * resource class, and the explicit numbers keep stored values stable.
 */
using System.ComponentModel.DataAnnotations;
using BeltaTor.Localization;

namespace BeltaTor.DirectoryServices
{
    public enum DirectoryAuthType
    {
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "Basic")]
        Basic = 0,
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "MicrosoftNegotiate")]
        Negotiate = 1,
        [Display(ResourceType = typeof(BeltaTor_Resources), Name = "Kerberos")]
        Kerberos = 2,
    }
}
