/*
 * Form model with a required token, labelled from resources as the secret code, and an unvalidated
 * phone number.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_VerifyPhoneNumber
    {
        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "SecretCode")]
        public string Token { get; set; }

        public string PhoneNumber { get; set; }
    }
}
