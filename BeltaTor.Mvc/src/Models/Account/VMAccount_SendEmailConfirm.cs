/*
 * Form model holding one required email address, labelled from the EmailAddress resource.
 */
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_SendEmailConfirm
    {
        [Display(Name = nameof(BeltaTor_Mvc_Resources.EmailAddress), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string Email { get; set; }
    }
}
