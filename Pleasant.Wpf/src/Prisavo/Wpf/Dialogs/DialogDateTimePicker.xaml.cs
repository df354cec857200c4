/*
 * A window with one date picker, read afterwards through SelectedDateTime. OK only closes the
 * window without setting DialogResult, so the value is whatever the picker holds, however the
 * window was closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Prisavo.Wpf.Dialogs
{
    public partial class DialogDateTimePicker : Window
    {
        public DialogDateTimePicker()
        {
            InitializeComponent();
        }

        public DateTime? SelectedDateTime
        {
            get
            {
                return this.dtp1.SelectedDate;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
