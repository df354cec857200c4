/*
 * New-password form. Both fields are required and render as password inputs, and ConfirmPassword
 * must equal Password or validation fails with the NewPasswordMatch resource message.
 */
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_SetPassword
    {
        [Required]
        [DataType(DataType.Password)]
        [Display(Name=nameof(BeltaTor_Mvc_Resources.NewPassword), ResourceType=typeof(BeltaTor_Mvc_Resources))]
        public string Password { get; set; }

        [Compare(nameof(Password), ErrorMessageResourceName = nameof(BeltaTor_Mvc_Resources.NewPasswordMatch), ErrorMessageResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        [Display(Name=nameof(BeltaTor_Mvc_Resources.PasswordConfirm), ResourceType=typeof(BeltaTor_Mvc_Resources))]
        [DataType(DataType.Password)]
        public string ConfirmPassword { get; set; }
    }
}
