/*
 * Checks email text with Email.CheckEmailAddress. It returns ValidationResult.ValidResult unless a
 * non-empty string fails that check, in which case it returns a fixed error message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Pleasant.DataValidation;

namespace Pleasant.Wpf.ValidationRules
{
    public class ValidEmailRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ValidationResult validationResult = ValidationResult.ValidResult;

            // Null and non-string values pass without a check, whereas the numeric rules reject
            // them through their caught exceptions.
            if (value is string && !string.IsNullOrEmpty((String)value))
            {
                var emailValue = (String)value;

                if (!Email.CheckEmailAddress(emailValue))
                {
                    validationResult = new ValidationResult(
                        false,
                        String.Format("Invalid Email Address"));
                }
            }

            return validationResult;
        }
    }
}
