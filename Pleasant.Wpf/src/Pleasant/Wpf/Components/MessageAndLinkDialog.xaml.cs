using System;

namespace Pleasant.Wpf.Components
{
    /// <summary>
    /// A message with a link that opens in the browser, and an OK button.
    /// </summary>
    public partial class MessageAndLinkDialog
    {
        public MessageAndLinkDialog(string message, Uri link, string linkText)
        {
            InitializeComponent();
            messageText.Text = message;
            this.link.NavigateUri = link;
            this.linkText.Text = linkText;
        }
    }
}
