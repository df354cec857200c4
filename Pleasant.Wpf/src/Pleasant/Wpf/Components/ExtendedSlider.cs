/*
 * Slider that tells user changes apart from programmatic ones. Preview mouse and key handlers
 * record whether the user is interacting. ValueForAutomaticChanges ignores writes during that
 * time. Releasing the mouse or a key raises ValueChangedByUser with the current Value.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Pleasant.Wpf.Components
{
    public class ExtendedSlider : Slider
    {
        protected bool mouseIsDown;
        protected bool keyIsDown;

        public delegate void ValueChangedByUserDelegate(object sender, double newValue);
        public event ValueChangedByUserDelegate ValueChangedByUser;

        public double ValueForAutomaticChanges
        {
            get { return Value; }
            set
            {
                // Dropping programmatic writes while the user holds the thumb or a key stops them
                // from overriding the user's drag.
                if(mouseIsDown || keyIsDown) return;
                Value = value;
            }
        }

        public ExtendedSlider()
            : base()
        {
            PreviewMouseLeftButtonDown += ExtendedSlider_PreviewMouseLeftButtonDown;
            PreviewMouseLeftButtonUp += ExtendedSlider_PreviewMouseLeftButtonUp;
            PreviewKeyDown += ExtendedSlider_PreviewKeyDown;
            PreviewKeyUp += ExtendedSlider_PreviewKeyUp;
        }

        void ExtendedSlider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseIsDown = true;
        }

        void ExtendedSlider_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseIsDown = false;
            // Raised once per release rather than per intermediate value, even when the value did
            // not change.
            FireValueChangedByUser();
        }

        void ExtendedSlider_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            keyIsDown = true;
        }

        void ExtendedSlider_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            keyIsDown = false;
            FireValueChangedByUser();
        }

        protected void FireValueChangedByUser()
        {
            if(ValueChangedByUser != null)
                ValueChangedByUser(this, Value);
        }
    }
}
