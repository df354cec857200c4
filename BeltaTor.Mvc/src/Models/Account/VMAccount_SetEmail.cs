/*
 * Form model carrying a required new email address and the Guid Id of the record it applies to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_SetEmail
    {
        [Display(Name = nameof(BeltaTor_Mvc_Resources.NewEmailAddress), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string Email { get; set; }

        [Required]
        public Guid Id { get; set; }
    }
}
