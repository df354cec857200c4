/*
 * WPF validation rule that accepts empty text, or text that Int32.Parse reads using NumberStyle
 * (default Any) in the given culture. Any exception, including a null or non-string value, is
 * reported as invalid.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Pleasant.Wpf
{
    public class ValidIntegerRule : ValidationRule
    {
        public ValidIntegerRule()
        {
            NumberStyle = NumberStyles.Any;
        }

        public NumberStyles NumberStyle { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                if (((String)value).Length > 0)
                {
                    // An out-of-range value such as 3000000000 overflows Int32 and is rejected.
                    Int32.Parse((String)value, NumberStyle, cultureInfo);
                }
            }
            catch (Exception)
            {
                return new ValidationResult(false, ((string)value + " is not a valid integer number."));
            }

            return new ValidationResult(true, null);
        }
    }
}
