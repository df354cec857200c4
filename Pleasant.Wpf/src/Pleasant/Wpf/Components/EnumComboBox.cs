using System;
using System.Windows.Controls;
using Pleasant.Core;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Drop-down of the values of EnumType, each under its EnumName; SelectedValue is the value.
    /// </summary>
    public class EnumComboBox : ComboBox
    {
        private Type _enumType;

        public EnumComboBox()
        {
            DisplayMemberPath = "Name";
            SelectedValuePath = "Object";
        }

        public Type EnumType
        {
            get { return _enumType; }
            set
            {
                _enumType = value;
                ItemsSource = value == null ? null : EnumNameAttribute.GetItems(value);
            }
        }
    }
}
