/*
 * Form model for setting a user's password. Both password fields are required, and Compare rejects
 * a confirmation that differs from Password, showing the localized PasswordMatch message.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.User
{
    public class VMUser_SetPassword
    {
        [Required]
        public Guid Id { get; set; }

        /// <summary>
        /// DataType.Password marks the field for password-style input.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "NewPassword")]
        [Required]
        public string Password { get; set; }
        
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PasswordConfirm")]
        [Compare("Password", ErrorMessageResourceName = "PasswordMatch", ErrorMessageResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string ConfirmPassword { get; set; }
    }
}
