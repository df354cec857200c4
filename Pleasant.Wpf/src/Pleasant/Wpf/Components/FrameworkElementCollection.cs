/*
 * Non-generic named List of FrameworkElement with no added behavior.
 */
using System.Collections.Generic;
using System.Windows;

namespace Pleasant.Wpf.Components
{
    public class FrameworkElementCollection : List<FrameworkElement>
    {
        public FrameworkElementCollection()
        {
            
        }
    }
}
