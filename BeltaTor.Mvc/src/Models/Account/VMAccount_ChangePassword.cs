/*
 * Binds the change-password form: the old, new and confirmation passwords are all required and
 * rendered as password inputs, with labels from the localized resources. The confirmation must
 * equal the new password, or the resource message for a mismatch is shown.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_ChangePassword
    {
        [DataType(DataType.Password)]
        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "OldPassword")]
        public string OldPassword { get; set; }

        [DataType(DataType.Password)]
        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "NewPassword")]
        public string Password { get; set; }

        [DataType(DataType.Password)]
        [Required]
        [Compare("Password", ErrorMessageResourceName = "NewPasswordMatch", ErrorMessageResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PasswordConfirm")]
        public string ConfirmPassword { get; set; }

        /// <summary>
        /// ReadOnly(true) marks the flag as display-only rather than an editable field.
        /// </summary>
        [ReadOnly(true)]
        public bool AdminWarning { get; set; }
    }
}
