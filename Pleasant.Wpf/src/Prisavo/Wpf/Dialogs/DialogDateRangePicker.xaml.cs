/*
 * A modal window for picking a date range from two date pickers, exposed as nullable StartDate and
 * EndDate. Cancel starts true and only the OK button clears it. Callers should check Cancel after
 * the window closes before using the dates.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Prisavo.Wpf.Dialogs
{
    public partial class DialogDateRangePicker : Window
    {
        public DialogDateRangePicker()
        {
            InitializeComponent();
            this.Cancel = true;
        }

        /// <summary>
        /// Null when the start picker was left empty; EndDate behaves the same way for the end
        /// picker.
        /// </summary>
        public DateTime? StartDate
        {
            get
            {
                return this.startDatePicker.SelectedDate;
            }
        }

        public DateTime? EndDate
        {
            get
            {
                return this.endDatePicker.SelectedDate;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Cancel = false;
            this.Close();
        }

        /// <summary>
        /// Stays true if the window is closed by its title bar, so callers see that as
        /// cancelled.
        /// </summary>
        public bool Cancel { get; set; }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Cancel = true;
            this.Close();
        }
    }
}
