using System.Windows;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Base of the framework's windows and dialogs.
    /// </summary>
    public class PleasantWindow : Window
    {
    }
}
