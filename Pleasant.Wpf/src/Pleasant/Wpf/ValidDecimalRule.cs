/*
 * WPF validation rule that accepts empty text, or text that decimal.Parse reads using NumberStyle
 * (default Any) in the given culture. Any exception during parsing, whether from format, overflow
 * or a null or non-string value, produces an error naming the value.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Pleasant.Wpf
{
    public class ValidDecimalRule : ValidationRule
    {
        public ValidDecimalRule()
        {
            NumberStyle = NumberStyles.Any;
        }

        public NumberStyles NumberStyle { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                // An empty string is valid without being parsed.
                if (((String)value).Length > 0)
                {
                    decimal.Parse((String)value, NumberStyle, cultureInfo);
                }
            }
            catch (Exception)
            {
                return new ValidationResult(false, ((string)value + " is not a valid decimal number."));
            }

            return new ValidationResult(true, null);
        }
    }
}
