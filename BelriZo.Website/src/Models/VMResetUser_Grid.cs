/*
 * One row of a user grid: a Guid key plus username, display name, email, phone and an enrolled
 * flag. The labels mix two resource sets: Enrolled uses the website resources and the rest use
 * BeltaTor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;

namespace BelriZo.Website.Models
{
    public class VMResetUser_Grid
    {
        /// <summary>
        /// Id has no Display attribute, so any label it gets falls back to the property name.
        /// </summary>
        public Guid Id { get; set; }

        [Display(Name = "Username", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        public string UserName { get; set; }

        [Display(Name = "DisplayName", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        public string DisplayName { get; set; }

        [Display(Name = "EmailAddress", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        public string Email { get; set; }

        [Display(Name = "PhoneNumber", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        public string Phone { get; set; }

        [Display(Name = "EnrollmentReportEnrolled", ResourceType = typeof (BelriZo_Website_Resources))]
        public bool Enrolled { get; set; }
    }
}
