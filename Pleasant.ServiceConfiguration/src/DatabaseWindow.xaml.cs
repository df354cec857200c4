using System.Windows;

namespace Pleasant.ServiceConfiguration
{
    /// <summary>
    /// Interaction logic for the database configuration window.
    /// </summary>
    public partial class DatabaseWindow
    {
        private DatabaseConfiguration _dbConf;

        private FunctionalityConfiguration _conf;

        /// <summary>
        /// Constructs a new window instance for database configuration
        /// </summary>
        public DatabaseWindow()
        {
            InitializeComponent();
            _conf = ServiceConfigurationApplication.Conf;

            Title = "Database Configuration";
            _dbConf = new DatabaseConfiguration(_conf.Store, _conf.EncryptionEntropy);
            _dbConf.InitializeComponents(ConnectionStringTextBox, DatabaseProviderComboBox);
        }

        /// <summary>
        /// Saves the database configuration when the save button is clicked.
        /// </summary>
        /// <param name="sender">Who had their save button clicked.</param>
        /// <param name="e">Event arguments associated with the click.</param>
        public void DatabaseConfigurationSaveButton_OnClick(object sender, RoutedEventArgs e)
        {
            // SelectionBoxItem is never null here because initialization always selects an item;
            // an empty connection string is accepted and stored.
            _dbConf.SetConnectionInfo(new DbConnectionInfo(DatabaseProviderComboBox.SelectionBoxItem.ToString(), ConnectionStringTextBox.Text));
            MessageBox.Show("Database configuration saved.");
        }

        /// <summary>
        /// Exits the window when the configuration cancel button is clicked.
        /// </summary>
        /// <param name="sender">Who had their cancel button clicked.  This is the cancel button</param>
        /// <param name="e">Event arguments associated with the click.</param>
        private void DatabaseConfigurationCancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            base.OnSourceInitialized(e);
            this.MinHeight = this.ActualHeight;
            this.ClearValue(SizeToContentProperty);
        }
    }
}
