/*
 * Holds the user name/password sign-in form. Two display flags are marked read-only, so the view
 * shows them but does not edit them.
 */
namespace BeltaTor.Mvc.Models.SignIn
{
    using BeltaTor.Mvc.Localization;
    using System.ComponentModel.DataAnnotations;
    public class VMSignIn_Password
    {
        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "User")]
        public string UserName { get; set; }
        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Password")]
        [DataType(DataType.Password)]
        public string Password { get; set; }
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "RememberMe")]
        public bool RememberMe { get; set; }
        /// <summary>
        /// AdminWarning and ShowRegistration carry no Required or Display attribute.
        /// </summary>
        [System.ComponentModel.ReadOnly(true)]
        public bool AdminWarning { get; set; }
        [System.ComponentModel.ReadOnly(true)]
        public bool ShowRegistration { get; set; }
    }
}
