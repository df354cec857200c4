/*
 * Window that imports a certificate file into the shared configuration store or clears it. The
 * constructor builds a CertificateConfiguration over the store from
 * ServiceConfigurationApplication.Conf and lets it fill the text box. The add handler picks a
 * file, checks its extension and asks for a password. It then passes these, with the name from the
 * text box, to ImportCertificate and shows the returned string. The reset handler clears the
 * stored settings and then the box.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using Microsoft.Win32;
using Pleasant.Extensions;
using Pleasant.Wpf.Components;
using MessageBox = System.Windows.MessageBox;

namespace Pleasant.ServiceConfiguration
{
    /// <summary>
    /// Interaction logic for the certificate configuration window.
    /// </summary>
    public partial class CertificateWindow
    {
        private CertificateConfiguration _certConf;

        private FunctionalityConfiguration _conf;

        /// <summary>
        /// Constructs a new CertificateWindow to show certificate information.
        /// </summary>
        public CertificateWindow()
        {
            InitializeComponent();
            _conf = ServiceConfigurationApplication.Conf;
            Title = "Certificate Configuration";

            // Conf must already be set by ServiceConfigurationApplication.Run; otherwise _conf is
            // null and this line throws.
            _certConf = new CertificateConfiguration(_conf.Store);
            _certConf.InitializeComponents(CertificateStringTextBox);
        }

        private CertificateInfo CertificateInfoFromControls()
        {
            // Only the name comes from the control, so the store location and store name are
            // always LocalMachine and My.
            return new CertificateInfo(CertificateStringTextBox.Text);
        }

        private void AddCertificateButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Setup and configure the open file dialog, especially to only allow the supported certificates to be selected
            string validFormatExtensionWildcards = CertificateConfiguration.ValidFormats.Select(f => "*" + f).StringJoin(", ");
            // For formats such as ".pfx" and ".p12", the label shows "*.pfx, *.p12" and the filter
            // shows "*.pfx;*.p12", because the dialog separates patterns with semicolons.
            string validFormatFilterWildcards = CertificateConfiguration.ValidFormats.Select(f => "*" + f).StringJoin(";");
            OpenFileDialog openDialog = new OpenFileDialog { Filter = $"Valid Certificate Types({validFormatExtensionWildcards})|{validFormatFilterWildcards}" };

            if (openDialog.ShowDialog() != true)
                return;
			
        	string fileName = openDialog.FileName;

            // The extension is checked again because the filter does not stop the user typing a
            // file name with another extension.
            if (!CertificateConfiguration.ValidFormats.Contains(Path.GetExtension(fileName)))
            {
                MessageBox.Show($"Invalid certificate type ( *{Path.GetExtension(fileName)} ).\nOnly *.pfx and *.p12 certificates containing a private key are acceptable.");
                return;
            }

            // Ask for password
            SecureString certPassword = PasswordDialog.Execute("Certificate Password", "Enter certificate password");
            // A null password ends the import without any message.
            if (certPassword == null)
                return;

            try
            {
                // If ImportCertificate throws, this assignment never happens, so the text box
                // keeps its previous value and the error is shown instead.
                CertificateStringTextBox.Text = _certConf.ImportCertificate(CertificateInfoFromControls(), fileName, certPassword);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"Error importing certificate: {ex.Message}\nCertificate import failed.");
                return;
            }

            MessageBox.Show("Certificate imported.  Please restart the service to see changes.");
        }

        private void ResetCertificateButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The stored settings are cleared before the box is emptied, so the window then
            // matches the store.
            _certConf.ClearCertificateInfo();
            CertificateStringTextBox.Text = string.Empty;
            MessageBox.Show("Certificate configuration cleared.  Please restart the service to see changes.");
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            // This pins the minimum height to the height laid out from content, then drops
            // SizeToContent so the user can resize the window.
            this.MinHeight = this.ActualHeight;
            this.ClearValue(SizeToContentProperty);
        }
    }
}
