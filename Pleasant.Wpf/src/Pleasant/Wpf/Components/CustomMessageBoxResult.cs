/*
 * Two outcomes a custom message box reports: accept or cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace Pleasant.Wpf.Components
{
    public enum CustomMessageBoxResult
    {
        ButtonAccept,
        ButtonCancel
    }
}
