/*
 * Main window that takes its title from the product name and shows one panel for each Management
 * flag set in the configuration. The database, port and certificate buttons open those windows as
 * modal dialogs. The user and logging buttons only show a not-implemented message. Every window
 * reads the same ServiceConfigurationApplication.Conf.
 */
using System;
using System.Windows;

namespace Pleasant.ServiceConfiguration
{
    /// <summary>
    /// Provides common configuration options including:
    /// * Database connection string manipulation
    /// * Certificate management
    /// * Logging configuration
    /// * Port configuration
    /// * API user configuration
    /// </summary>
    public partial class ServiceConfigurationWindow : Window
    {
        private FunctionalityConfiguration _conf;

        /// <summary>
        /// Constructs a new configuration window that performs the functions defined by <see cref="ServiceConfigurationApplication"/>
        /// </summary>
        public ServiceConfigurationWindow()
        {
            InitializeComponent();
            _conf = ServiceConfigurationApplication.Conf;
            // A null ProductName gives the title "Pleasant Service Configuration Utility".
            Title = (_conf.ProductName ?? "Pleasant") + " Service Configuration Utility";

            // Each panel starts collapsed and becomes visible only when its flag is set. For
            // example, flags Database | ServicePort (6) show just those two panels, and None hides
            // all five.
            UsersPanel.Visibility = Visibility.Collapsed;
            if (_conf.ManagementFlags.HasFlag(Management.Users))
                UsersPanel.Visibility = Visibility.Visible;

            DatabasePanel.Visibility = Visibility.Collapsed;
            if (_conf.ManagementFlags.HasFlag(Management.Database))
                DatabasePanel.Visibility = Visibility.Visible;

            PortPanel.Visibility = Visibility.Collapsed;
            if (_conf.ManagementFlags.HasFlag(Management.ServicePort))
                PortPanel.Visibility = Visibility.Visible;

            LoggingPanel.Visibility = Visibility.Collapsed;
            if (_conf.ManagementFlags.HasFlag(Management.Logging))
                LoggingPanel.Visibility = Visibility.Visible;

            CertificatesPanel.Visibility = Visibility.Collapsed;
            if (_conf.ManagementFlags.HasFlag(Management.Certificates))
                CertificatesPanel.Visibility = Visibility.Visible;
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            // Fixes the minimum height at the content-sized height, then clears SizeToContent so
            // the window can be resized freely.
            this.MinHeight = this.ActualHeight;
            this.ClearValue(SizeToContentProperty);
        }

        private void UserConfigButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("This has not yet been implemented.");
        }

        private void DatabaseConfigButton_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks this window until the child closes, and each click builds a fresh
            // window whose constructor loads the current values.
            new DatabaseWindow().ShowDialog();
        }

        private void PortConfigButton_Click(object sender, RoutedEventArgs e)
        {
            new PortWindow().ShowDialog();
        }

        private void LoggingConfigButton_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("This has not yet been implemented.");
        }

        private void CertificateConfigButton_Click(object sender, RoutedEventArgs e)
        {
            new CertificateWindow().ShowDialog();
        }
    }
}
