/*
 * A dialog that asks for the database an application should use and saves the choice under the
 * application name. The static GetConnectionInfo returns the saved setting when there is one;
 * otherwise it shows the dialog modally and reads DbType and ConnectionString once it closes. Save
 * checks the input, test-opens server connections, persists the result and closes. Cancel clears
 * both values, so the caller gets null.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using MelveTec;
using Pleasant.Wpf.Components;
using System.ComponentModel;

namespace Pleasant.Wpf.Database
{
    /// <summary>
    /// Interaction logic for ConnectionChooser.xaml
    /// </summary>
    public partial class ConnectionChooser : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Key under which the choice is saved and read, and the source of the SQLite file path.
        /// </summary>
        private string _appName;
        public ConnectionChooser(string appName)
        {
            InitializeComponent();

            _appName = appName;
            // Binding to itself lets the XAML bind IsServer, DbType and ConnectionString directly.
            this.DataContext = this;
        }

        private bool _isServer;

        public bool IsServer
        {
            get { return _isServer; }
            set 
            { 
                _isServer = value;
                // Raised so bound controls, such as server-only inputs, can react when the mode
                // changes.
                NotifyPropertyChanged("IsServer");
            }
        }

        public DatabaseType? DbType { get; set; }
        public string ConnectionString { get; set; }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Without the server option, any typed type and string are replaced by SQLite with a
            // file path made from the app name, so the checks below always pass in this mode.
            if (!IsServer)
            {
                DbType = DatabaseType.SQLite;
                ConnectionString = DatabaseSQLite.BuildConnectionString(DatabaseSQLite.MakePath(_appName));
            }

            if (!DbType.HasValue)
            {
                InfoDialog.DisplayMessage("Please select the Database Type.");
                return;
            }

            if (string.IsNullOrEmpty(ConnectionString))
            {
                InfoDialog.DisplayMessage("Please enter the Connection String.");
                return;
            }
            // Only server connections are test-opened; a connection that fails here keeps the
            // dialog open so the user can correct it.
            if (IsServer)
            {
                try
                {
                    MelveTec.Database.Create(DbType.Value, ConnectionString).Open();
                }
                catch (Exception exp)
                {
                    InfoDialog.DisplayMessage("I'm sorry, I'm unable to connect to the database.\nThe connection string may be incorrect.  The returned error message is:\n"
                        + exp.Message);
                    return;
                }
            }

            // Saved before closing, so a later GetConnectionInfo call finds it at the config
            // lookup and skips the dialog.
            DatabaseSetupConfig.SaveConnectionInfo(_appName, new ConnectionInfo(DbType.Value, ConnectionString));
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing both values makes GetConnectionInfo return null for this dialog.
            DbType = null;
            ConnectionString = null;
            this.Close();
        }

        public static ConnectionInfo GetConnectionInfo(string appName)
        {
            var cfg = DatabaseSetupConfig.GetConnectionInfo(appName);
            if (cfg != null) return cfg;

            var chooser = new ConnectionChooser(appName);
            chooser.ShowDialog();

            // A null type or blank string after the dialog closes means no choice was made, and
            // the caller gets null.
            if (chooser.DbType == null 
                || string.IsNullOrWhiteSpace(chooser.ConnectionString))
                return null;

            return new ConnectionInfo(chooser.DbType.Value, chooser.ConnectionString);
        }

        #region INotifyPropertyChanged Members

        public virtual event PropertyChangedEventHandler PropertyChanged;
        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
