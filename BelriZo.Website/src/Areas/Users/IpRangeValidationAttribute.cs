/*
 * Checks that a value is acceptable IP range input by passing its string form to
 * IpAddressInputHelper.IsInputValid, and turns a failed check into a localized invalid-entries
 * message.
 */
using BelriZo.Business;
using BelriZo.Localization;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Website.Areas.Users
{
    public class IpRangeValidationAttribute : ValidationAttribute
    {
        public override bool IsValid(object value)
        {
            // A null value reaches the helper as a null string through the conditional access.
            return IpAddressInputHelper.IsInputValid(value?.ToString());
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (!IsValid(value))
            {
                return new ValidationResult(BelriZo_Website_Resources.ClientIPContainsInvalidEntries);
            }

            return ValidationResult.Success;
        }
    }
}
