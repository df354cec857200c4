using System;
using BelriZo.Localization;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Website.Areas.Admin.Models {

    /// <summary>
    /// View model for the password strength report form and results
    /// </summary>
    public class VMPasswordStrengthReport {

        /// <summary>
        /// The default password strength for the report filter
        /// </summary>
        public const int DefaultStrength = -1;

        /// <summary>
        /// The top end of the password strength range
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ShowPasswordsWithStrengthLessThanEqualTo")]
        [RegularExpression(@"^-?[0-9]*$", ErrorMessageResourceType = typeof(BelriZo_Website_Resources), ErrorMessageResourceName = "PasswordStrengthMustBeValidNumber")]
        public int? Strength { get; set; }

        /// <summary>
        /// Whether to show passwords that are expired/old
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "ShowPasswordsThatHaveExpired")]
        public bool ShowExpired { get; set; }

        /// <summary>
        /// The parameterless constructor leaves Strength null; ShowExpired starts false.
        /// </summary>
        public VMPasswordStrengthReport() {
            ShowExpired = false;
        }

        /// <summary>
        /// Copies only the filter fields; Strength stays null if the source is null, with no
        /// default applied.
        /// </summary>
        public VMPasswordStrengthReport(VMPasswordStrengthReport model){
            Strength = model.Strength;
            ShowExpired = model.ShowExpired;
        }

        /// <summary>
        /// Create an instance of the view model populated with the report properties
        /// </summary>
        public VMPasswordStrengthReport(Nullable<int> strength, bool showExpired) {
            // A null strength falls back to DefaultStrength, -1, so the filter always holds a
            // number.
            Strength = (strength ?? DefaultStrength);
            ShowExpired = showExpired;
        }
    }
	
}
