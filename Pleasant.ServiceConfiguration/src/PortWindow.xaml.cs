using System;
using System.Windows;

namespace Pleasant.ServiceConfiguration
{
    /// <summary>
    /// Interaction logic for the port configuration window.
    /// </summary>
    public partial class PortWindow
    {
        private FunctionalityConfiguration _conf;
        private PortConfiguration _portConf;

        /// <summary>
        /// Constructs a port configuration window when the service is on a TCP port.
        /// </summary>
        public PortWindow()
        {
            InitializeComponent();
            Title = "Port Configuration";

            _conf = ServiceConfigurationApplication.Conf;
            _portConf = new PortConfiguration(_conf.Store);
            _portConf.InitializeComponents(PortTextBox);
        }

        /// <summary>
        /// Sets the port when the set port button is pressed.
        /// </summary>
        /// <param name="sender">Who was notified by the event.</param>
        /// <param name="e">Event arguments for this event.</param>
        public void SetPortButton_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // On success or failure the text box is refreshed from the stored value, so it
                // never shows an unsaved port.
                _portConf.SetPort(PortTextBox.Text);
                PortTextBox.Text = _portConf.GetPort();
                MessageBox.Show("Port successfully set to new value.");
            }
            catch (Exception ex)
            {
                PortTextBox.Text = _portConf.GetPort();
                MessageBox.Show($"Failed to set port: {ex.Message}");
            }
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            this.MinHeight = this.ActualHeight;
            this.ClearValue(SizeToContentProperty);
        }
    }
}
