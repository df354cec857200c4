/*
 * Password-reset form posting a user Id, a token and a new password. All four fields are required,
 * and ConfirmPassword must equal Password or validation fails with the PasswordMatch resource
 * message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_ResetPassword
    {
        [Required]
        public Guid Id { get; set; }

        [Required]
        public string Token { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = nameof(BeltaTor_Mvc_Resources.NewPassword), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        public string Password { get; set; }

        [Compare(nameof(Password), ErrorMessageResourceName = nameof(BeltaTor_Mvc_Resources.PasswordMatch), ErrorMessageResourceType = typeof(BeltaTor_Mvc_Resources))]
        [DataType(DataType.Password)]
        [Display(Name = nameof(BeltaTor_Mvc_Resources.PasswordConfirm), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string ConfirmPassword { get; set; }
    }
}
