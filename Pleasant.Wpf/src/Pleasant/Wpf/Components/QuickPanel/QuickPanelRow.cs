using System.Windows;

namespace Pleasant.Wpf.Components.QuickPanel
{
    /// <summary>
    /// One row of a quick panel; the panel shows the element the row generates.
    /// </summary>
    public abstract class QuickPanelRow : DependencyObject
    {
        public abstract FrameworkElement GenerateElement();
    }
}
