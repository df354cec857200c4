using System;
using System.Globalization;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Edits a date and time in the general ("G") format of the current culture.
    /// </summary>
    public class DateTimeOffsetTextBox : ValueTextBox<DateTimeOffset>
    {
        protected override string Format(DateTimeOffset value)
        {
            return value.ToString("G", CultureInfo.CurrentCulture);
        }

        protected override bool TryParse(string text, out DateTimeOffset value)
        {
            return DateTimeOffset.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out value);
        }
    }
}
