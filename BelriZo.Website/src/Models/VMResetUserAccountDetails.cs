/*
 * Editable account details: display name, email and phone carry no ReadOnly mark, while Username
 * does. Three ReadOnly CanEdit flags sit alongside them, one for each of those fields.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Website.Models
{
    public class VMResetUserAccountDetails
    {
        [Display(Name = "Username", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [ReadOnly(true)]
        public string Username { get; set; }


        [Display(Name = "DisplayName", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        public string DisplayName { get; set; }

        /// <summary>
        /// EmailAddress lets null through, so a cleared email passes, while a malformed one fails
        /// with the localized EmailMustBeValid message.
        /// </summary>
        [Display(Name = "EmailAddress", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        [EmailAddress(ErrorMessageResourceType = typeof(BelriZo.Localization.BelriZo_Website_Resources), ErrorMessageResourceName = "EmailMustBeValid")]
        public string Email { get; set; }

        [Display(Name = "PhoneNumber", ResourceType = typeof (BeltaTor.Mvc.Localization.BeltaTor_Mvc_Resources))]
        public string Phone { get; set; }

        [ReadOnly(true)]
        public bool CanEditDisplayName { get; set; }

        [ReadOnly(true)]
        public bool CanEditEmail { get; set; }

        [ReadOnly(true)]
        public bool CanEditPhone { get; set; }
    }
}
