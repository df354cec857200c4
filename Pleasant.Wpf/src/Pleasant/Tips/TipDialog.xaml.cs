using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Documents;
using Pleasant.Configuration;
using Pleasant.RegistryAccess;

namespace Pleasant.Tips
{
    /// <summary>
    /// Shows the application's tips one at a time. Where the user left off and whether tips show
    /// at startup are kept per user, under the program's name.
    /// </summary>
    public partial class TipDialog
    {
        private const string ShowOnStartupKey = "ShowOnStartup";
        private const string NextTipKey = "NextTip";

        private readonly IList<FlowDocument> _tips;
        private readonly IGlobalKeyValueStore _settings;
        private int _current;

        public TipDialog(IList<FlowDocument> tips)
        {
            InitializeComponent();
            _tips = tips;
            var program = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
            _settings = new RegistryGlobalKeyValueStore(program + @"\Tips", RegistryKeyAccessScope.User);
            showOnStartupCheckBox.IsChecked = _settings[ShowOnStartupKey] != bool.FalseString;
            int next;
            ShowTip(int.TryParse(_settings[NextTipKey], out next) ? next : 0);
        }

        /// <summary>
        /// Shows the dialog unless the user turned tips at startup off, or there are none.
        /// </summary>
        public void ShowOnStartup()
        {
            if (showOnStartupCheckBox.IsChecked == true && _tips.Count > 0)
                Show();
        }

        private void ShowTip(int index)
        {
            if (_tips.Count == 0)
                return;
            _current = ((index % _tips.Count) + _tips.Count) % _tips.Count;
            tipViewer.Document = _tips[_current];
            _settings[NextTipKey] = ((_current + 1) % _tips.Count).ToString();
        }

        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            ShowTip(_current - 1);
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            ShowTip(_current + 1);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ShowOnStartupCheckBox_Changed(object sender, RoutedEventArgs e)
        {
            _settings[ShowOnStartupKey] = (showOnStartupCheckBox.IsChecked == true).ToString();
        }

        /// <summary>
        /// A tip document can sit in one viewer only, so it is let go for the next dialog.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            tipViewer.Document = null;
        }
    }
}
