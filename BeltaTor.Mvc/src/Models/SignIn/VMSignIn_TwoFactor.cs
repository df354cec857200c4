/*
 * Holds the second sign-in step: a required provider and token, plus an optional flag to remember
 * the browser.
 */
namespace BeltaTor.Mvc.Models.SignIn
{
    using BeltaTor.Mvc.Localization;
    using System.ComponentModel.DataAnnotations;
    public class VMSignIn_TwoFactor
    {
        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Provider")]
        public string Provider { get; set; }

        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Token")]
        public string Token { get; set; }

        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RememberBrowser")]
        public bool RememberBrowser { get; set; }
    }
}
