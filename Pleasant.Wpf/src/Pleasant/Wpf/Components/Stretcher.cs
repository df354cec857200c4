/*
 * Scales the content with this control's rendered size. On each nonzero resize, the content's
 * layout ScaleTransform is multiplied by the new-to-previous size ratio, so the scale builds up
 * across resizes, and the first size only records a baseline. The mode has to be set before the
 * control is shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Pleasant.Wpf.Components
{
    public class Stretcher : ContentControl
    {
        public ScalingMode _ScalingMode = ScalingMode.ScaleResolution;
        public ScalingMode ScalingMode
        {
            get
            {
                return _ScalingMode;
            }
            set
            {
                if (IsVisible)
                {
                    throw new NotSupportedException(
                        "Changing ScalingMode while Window is visible is not yet supported. Either implement it or set the mode earlier in the constructor of the window.");
                }
                _ScalingMode = value;
            }
        }

        /// <summary>
        /// Empty until the first nonzero render size; after that, each resize compares against the
        /// size stored here.
        /// </summary>
        private Size PreviousSize = Size.Empty;

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            if (ScalingMode == ScalingMode.ScaleResolution)
            {// don't attempt to scale down to 0, scaling back up doesn't work
                // Zero sizes leave PreviousSize unchanged, so the next nonzero size is compared
                // with the last nonzero one.
                if (sizeInfo.NewSize.Width != 0 && sizeInfo.NewSize.Height != 0)
                {
                    // Content must be a FrameworkElement or the cast throws; any other kind of
                    // layout transform is replaced by a fresh identity scale.
                    ScaleTransform scaleTransform = ((FrameworkElement)Content).LayoutTransform as ScaleTransform;
                    if (scaleTransform == null)
                        ((FrameworkElement)Content).LayoutTransform = scaleTransform = new ScaleTransform(1, 1);
                    if (!PreviousSize.IsEmpty)
                    {
                        // Example: going from 800 to 1200 wide turns ScaleX 1 into 1.5, and going
                        // back to 800 returns it to 1.
                        scaleTransform.ScaleX *= sizeInfo.NewSize.Width / PreviousSize.Width;
                        scaleTransform.ScaleY *= sizeInfo.NewSize.Height / PreviousSize.Height;
                    }
                    PreviousSize = sizeInfo.NewSize;
                }
            }
        }
    }
}
