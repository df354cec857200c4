/*
 * Contract for a key with settable Text and an Image graphic.
 */
using System.Windows.Controls;

namespace Pleasant.Wpf.Components
{
    public interface IKeyboardKey
    {
        string Text { get; set; }
        Image Graphic { get; set; }
    }
}
