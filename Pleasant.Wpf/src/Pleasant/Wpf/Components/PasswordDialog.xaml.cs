using System.Security;
using System.Windows;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// Asks for a password without showing it.
    /// </summary>
    public partial class PasswordDialog
    {
        public PasswordDialog(string title, string prompt)
        {
            InitializeComponent();
            Title = title;
            promptText.Text = prompt;
        }

        /// <summary>
        /// The password typed, or null when the dialog is cancelled.
        /// </summary>
        public static SecureString Execute(string title, string prompt)
        {
            var dialog = new PasswordDialog(title, prompt);
            return dialog.ShowDialog() == true ? dialog.passwordBox.SecurePassword : null;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
