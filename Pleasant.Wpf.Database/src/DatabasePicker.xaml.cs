/*
 * A control for choosing a database type and connection string, both exposed as dependency
 * properties for binding. Changing the type fills in that type's sample connection string, but
 * only if the current string is blank or still the previous type's sample, so text the user edited
 * is kept. GetDatabase checks that both values are set and builds a Database from them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using MelveTec;

namespace Pleasant.Wpf.Database
{
    /// <summary>
    /// Interaction logic for DatabasePicker.xaml
    /// </summary>
    public partial class DatabasePicker : UserControl
    {
        public DatabasePicker()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty DatabaseTypeProperty =
          DependencyProperty.Register("DatabaseType",
                                        typeof(DatabaseType?),
                                        typeof(DatabasePicker),
                                        new PropertyMetadata(new PropertyChangedCallback(DatabaseTypeChanged)));
        /// <summary>
        /// Example: with the string equal to type A's sample, switching to B replaces it with B's
        /// sample; after user edits, switching keeps the edited text.
        /// </summary>
        private static void DatabaseTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = (DatabasePicker)d;
            // A Database is made with an empty connection string only to read its
            // SampleConnectionString.
            var oldConnection = e.OldValue == null ? null : MelveTec.Database.Create((DatabaseType)e.OldValue, "").SampleConnectionString;
            var newConnection = e.NewValue == null ? null : MelveTec.Database.Create((DatabaseType)e.NewValue, "").SampleConnectionString;
            // When the type is set to null, the connection string is left unchanged.
            if (newConnection != null)
            {
                if (String.IsNullOrWhiteSpace(owner.ConnectionString)
                  || owner.ConnectionString == oldConnection)
                {
                    owner.ConnectionString = newConnection;
                }
            }
        }

        public DatabaseType? DatabaseType
        {
            get { return (DatabaseType?)this.GetValue(DatabaseTypeProperty); }
            set { this.SetValue(DatabaseTypeProperty, value); }
        }

        public static readonly DependencyProperty ConnectionStringProperty =
            DependencyProperty.Register("ConnectionString",
                                          typeof(string),
                                          typeof(DatabasePicker));

        public string ConnectionString
        {
            get { return (string)this.GetValue(ConnectionStringProperty); }
            set { this.SetValue(ConnectionStringProperty, value); }
        }

        /// <summary>
        /// Throws when the type is unset or the string is blank.
        /// </summary>
        public MelveTec.Database GetDatabase()
        {
            if (!DatabaseType.HasValue)
                throw new Exception("Please set the database type.");

            if (String.IsNullOrWhiteSpace(ConnectionString))
                throw new Exception("Please set the database connection string.");

            return MelveTec.Database.Create(DatabaseType.Value, ConnectionString);
        }

    }

}
