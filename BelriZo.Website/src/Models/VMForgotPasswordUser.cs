/*
 * Holds the single required field of a forgot-password request, labeled as accepting a username or
 * email.
 */
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Website.Models
{
    public class VMForgotPasswordUser
    {
        [Display(ResourceType = typeof (BelriZo_Website_Resources), Name = "PasswordResetUsernameOrEmail")]
        [Required]
        public string Username { get; set; }
    }
}
