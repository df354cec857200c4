using System.Globalization;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Edits an amount of money in the current culture's currency format.
    /// </summary>
    public class CurrencyTextBox : ValueTextBox<decimal>
    {
        protected override string Format(decimal value)
        {
            return value.ToString("C", CultureInfo.CurrentCulture);
        }

        protected override bool TryParse(string text, out decimal value)
        {
            return decimal.TryParse(text, NumberStyles.Currency, CultureInfo.CurrentCulture, out value);
        }
    }
}
