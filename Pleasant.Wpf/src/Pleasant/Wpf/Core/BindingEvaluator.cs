using System.Windows;
using System.Windows.Data;

namespace Pleasant.Wpf.Core
{
    /// <summary>
    /// Gives the text a binding shows for an item (path, converter and StringFormat applied), as
    /// a grid cell bound to that item would show it.
    /// </summary>
    public class BindingEvaluator : FrameworkElement
    {
        private static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(BindingEvaluator));

        private readonly BindingBase _binding;

        public BindingEvaluator(BindingBase binding)
        {
            _binding = binding;
        }

        public string Evaluate(object item)
        {
            DataContext = item;
            SetBinding(ValueProperty, _binding);
            var value = (string)GetValue(ValueProperty);
            BindingOperations.ClearBinding(this, ValueProperty);
            return value;
        }
    }
}
