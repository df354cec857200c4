/*
 * A row that hands back its Content unchanged, with no grid, margin or label around it.
 */
using System.Windows;
using System.Windows.Markup;

namespace Pleasant.Wpf.Components.QuickPanel
{
    [ContentProperty("Content")]
    public class QuickPanelNoFormatRow : QuickPanelRow
    {
        public FrameworkElement Content { get; set; }

        public override FrameworkElement GenerateElement()
        {
            return Content;
        }
    }
}
