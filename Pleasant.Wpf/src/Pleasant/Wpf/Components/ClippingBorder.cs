/*
 * Draws a border whose child is clipped to a rounded rectangle. The clip is updated on each
 * render, so it follows the child's current size. When the child is replaced, the previous child's
 * own local Clip value is restored.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Pleasant.Wpf.Components
{
    public class ClippingBorder : System.Windows.Controls.Border
    {
        private object _oldClip;

        protected override void OnRender(DrawingContext dc)
        {
            OnApplyChildClip();

            base.OnRender(dc);
        }

        public override UIElement Child
        {
            get
            {
                return base.Child;
            }

            set
            {
                if (Child != value)
                {
                    // Restores the clip the old child had before this border took it over.
                    if (Child != null)
                        Child.SetValue(ClipProperty, _oldClip);

                    if (value != null)
                        _oldClip = value.ReadLocalValue(ClipProperty);
                    else
                        _oldClip = null;

                    base.Child = value;
                }

            }

        }

        protected virtual void OnApplyChildClip()
        {

            UIElement child = Child;
            if (child != null)
            {
                // The inner radius is the top-left corner radius minus half the left border
                // thickness, and it is used for every corner. For example, radius 10 with
                // thickness 4 gives 10 − 2 = 8. The result is never less than 0.
                _clipRect.RadiusX = _clipRect.RadiusY = Math.Max(0.0, CornerRadius.TopLeft - (BorderThickness.Left * 0.5));
                _clipRect.Rect = new Rect(Child.RenderSize);
                child.Clip = _clipRect;
            }

        }
        /// <summary>
        /// A single geometry is reused and changed on each render, not created anew.
        /// </summary>
        private RectangleGeometry _clipRect = new RectangleGeometry();

    }
}
