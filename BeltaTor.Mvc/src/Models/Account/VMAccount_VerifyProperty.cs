/*
 * Form model carrying a Guid Id, a required secret code labelled from SecretCode, and an optional
 * NewValue with no validation attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor.Mvc.Localization;

namespace BeltaTor.Mvc.Models.Account
{
    public class VMAccount_VerifyProperty
    {
        [Required]
        public Guid Id { get; set; }

        [Display(Name = nameof(BeltaTor_Mvc_Resources.SecretCode), ResourceType = typeof(BeltaTor_Mvc_Resources))]
        [Required]
        public string Token { get; set; }

        public string NewValue { get; set; }
    }
}
