/*
 * Form model carrying a required new phone number and the Guid Id of the record it applies to.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_SetPhone
    {
        [Display(Name = nameof(BeltaTor_Mvc_Resources.NewPhoneNumber), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string Phone { get; set; }

        [Required]
        public Guid Id { get; set; }
    }
}
