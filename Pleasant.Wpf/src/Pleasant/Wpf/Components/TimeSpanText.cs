using System.Windows.Controls;
using System.Windows.Data;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Shows the duration that is its DataContext in the constant ("c") format.
    /// </summary>
    public class TimeSpanText : TextBlock
    {
        public TimeSpanText()
        {
            SetBinding(TextProperty, new Binding { StringFormat = "c" });
        }
    }
}
