using System.Windows;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// A message with an OK button, over the active window of the application.
    /// </summary>
    public partial class InfoDialog
    {
        public InfoDialog(string message, string caption)
        {
            InitializeComponent();
            messageText.Text = message;
            Title = caption;
            // Before the main window exists (at start), the dialog stands alone.
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
            {
                Owner = Application.Current.MainWindow;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }

        public static void DisplayMessage(string message)
        {
            DisplayMessage(message, "Information");
        }

        public static void DisplayMessage(string message, string caption)
        {
            new InfoDialog(message, caption).ShowDialog();
        }
    }
}
