/*
 * Account page model: identity and contact fields, email confirmation, two-factor provider
 * statuses, questions and MinToEnroll are all marked ReadOnly, leaving Answers as the only
 * unmarked property. Labels come from the BeltaTor resources, and Questions, Answers and
 * MinToEnroll have no Display label. ReadOnly is metadata for editors and display templates, so
 * these values are expected to be filled in when the page is built.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BeltaTor.Mvc.Models.TwoFactor;

namespace BelriZo.Website.Models
{
    public class VMResetUserAccount
    {
        [Display(Name = "Username", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [ReadOnly(true)]
        public string Username { get; set; }


        [Display(Name = "DisplayName", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [ReadOnly(true)]
        public string DisplayName { get; set; }

        [Display(Name = "EmailAddress", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [ReadOnly(true)]
        public string Email { get; set; }

        [Display(Name = "Confirmed", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [ReadOnly(true)]
        public bool EmailConfirmed { get; set; }

        [Display(Name = "PhoneNumber", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [ReadOnly(true)]
        public string Phone { get; set; }

        /// <summary>
        /// One label covers the whole sequence of provider statuses rather than each provider.
        /// </summary>
        [Display(Name = "TwoFactorAuthentication", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [ReadOnly(true)]
        public IEnumerable<VMTwoFactorProviderStatus> Providers { get; set; }

        [ReadOnly(true)]
        public IList<Question> Questions { get; set; }

        /// <summary>
        /// Answers is the only property without ReadOnly, so it is the part of this model meant to
        /// be filled from user input.
        /// </summary>
        public Dictionary<string, string> Answers { get; set; }

        [ReadOnly(true)]
        public int MinToEnroll { get; set; }
    }
}
