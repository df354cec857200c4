/*
 * Shows text inside a control with an explicit Width and Height, building a new TextBlock whose
 * font size is lowered step by step until the text fits. The static constructor attaches one
 * change callback to the text, text alignment, size, font, brush and alignment properties, so a
 * change to any of them rebuilds the content. Without a usable size, the content is cleared.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Use this control to control how a text block will grow to fill its content control.
    /// </summary>
    public class FixedSizeTextBlock : ContentControl
    {
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty TextAlignmentProperty;

        static FixedSizeTextBlock()
        {
            // Text binds two-way by default; a change to it also forces a redraw in the callback.
            TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(default(string), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, PropertyChanged));
            TextAlignmentProperty = DependencyProperty.Register(nameof(TextAlignment), typeof(TextAlignment), typeof(FixedSizeTextBlock), new UIPropertyMetadata(TextAlignment.Left, PropertyChanged));

            // Overriding the metadata adds this type's callback, so resizing or restyling rebuilds
            // the text as well.
            HeightProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));
            WidthProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));
            FontSizeProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));
            FontWeightProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));
            ForegroundProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));
            BackgroundProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));
            VerticalAlignmentProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));
            HorizontalAlignmentProperty.OverrideMetadata(typeof(FixedSizeTextBlock), new FrameworkPropertyMetadata(PropertyChanged));

        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TextAlignment TextAlignment
        {
            get { return (TextAlignment)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Shared by every hooked property: each change discards the current TextBlock and measures
        /// a new one.
        /// </summary>
        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var fsTxtBlock = (FixedSizeTextBlock)d;
            fsTxtBlock.ScaleFontToFit();

            if (e.Property == TextProperty)
                fsTxtBlock.InvalidateVisual();
        }

        private void ScaleFontToFit()
        {
            // Width and Height are NaN unless set explicitly, so an auto-sized control shows
            // nothing; sizes below 1 are treated the same way.
            if (double.IsNaN(Height) || double.IsNaN(Width) || Height < 1 || Width < 1)
            {
                Content = null;
                return;
            }

            var txtBlock = new TextBlock { Text = Text };
            txtBlock.FontSize = FontSize;
            txtBlock.FontWeight = FontWeight;
            txtBlock.Foreground = Foreground;
            txtBlock.Background = Background;
            txtBlock.VerticalAlignment = VerticalAlignment;
            txtBlock.HorizontalAlignment = HorizontalAlignment;
            txtBlock.TextAlignment = TextAlignment;

            while (true)
            {
                // Measuring against a very large size gives the text's own unconstrained size to
                // compare with Width and Height.
                txtBlock.Measure(new Size(100000, 100000));

                var size = txtBlock.DesiredSize;
                if (size.Height <= Height && txtBlock.DesiredSize.Width <= Width) break;
                // Ends the loop even when the text never fits. For example, a 12pt text in a tiny
                // box is tried at 11, 10 and so on, down to 1.
                if (txtBlock.FontSize <= 1) break;

                txtBlock.FontSize -= 1;
            }

            // The TextBlock is assigned even if it still overflows at the smallest size tried.
            Content = txtBlock;
        }
    }
}
