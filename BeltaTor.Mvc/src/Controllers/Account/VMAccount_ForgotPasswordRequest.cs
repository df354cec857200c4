/*
 * Binds and validates the email address posted when a user asks to reset a forgotten password; it
 * must be present and well-formed.
 */
using BeltaTor.Mvc.Localization;
using System.ComponentModel.DataAnnotations;

namespace BeltaTor.Mvc.Controllers.Account
{
    public class VMAccount_ForgotPasswordRequest
    {
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = nameof(BeltaTor_Mvc_Resources.Email))]
        [Required]
        [EmailAddress]
        public string Email { get; set; }
    }
}
