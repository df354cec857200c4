/*
 * Abstract repeat button with a step size; subclasses define the click action and refresh
 * IsEnabled on every Increment set, and PerformClick clicks only while enabled.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Pleasant.Wpf.Components
{
    public abstract class IncrementRepeatButton : RepeatButton
    {
        protected int _Increment = 0;

        protected abstract override void OnClick();
        protected abstract void UpdateIsEnabled();

        public int Increment
        {
            get { return _Increment; }
            set
            {
                _Increment = value;
                UpdateIsEnabled();
            }
        }

        public void PerformClick()
        {
            if (IsEnabled)
            {
                OnClick();
            }
        }
    }
}
