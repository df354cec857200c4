/*
 * Form model holding one required token, labelled through localized resources as the secret code.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_VerifyEmail
    {
        [Required]
        [Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "SecretCode")]
        public string Token { get; set; }
    }
}
