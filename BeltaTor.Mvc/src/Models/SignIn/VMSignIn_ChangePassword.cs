/*
 * Holds a new password and its confirmation. Both values are required, and the confirmation must
 * equal the password.
 */
namespace BeltaTor.Mvc.Models.SignIn
{
    using BeltaTor.Mvc.Localization;
    using System.ComponentModel.DataAnnotations;
    public class VMSignIn_ChangePassword
    {
        [Required]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "NewPassword")]
        public string Password { get; set; }

        /// <summary>
        /// Compare checks this value against Password and shows the localized NewPasswordMatch
        /// message when they differ.
        /// </summary>
        [Required]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PasswordConfirm")]
        [Compare("Password", ErrorMessageResourceType = typeof(BeltaTor_Mvc_Resources), ErrorMessageResourceName = "NewPasswordMatch")]
        public string ConfirmPassword { get; set; }
    }
}
