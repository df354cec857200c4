using System;
using System.Globalization;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Edits a duration in the constant ("c") format, [-][d.]hh:mm:ss[.fffffff].
    /// </summary>
    public class TimeSpanTextBox : ValueTextBox<TimeSpan>
    {
        protected override string Format(TimeSpan value)
        {
            return value.ToString("c");
        }

        protected override bool TryParse(string text, out TimeSpan value)
        {
            return TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out value);
        }
    }
}
