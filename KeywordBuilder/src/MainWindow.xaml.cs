/*
 * Connects the main window's menus and buttons to the shared ProgramData singleton, the
 * registration handler and a set of dialogs. File commands follow a fixed order: selected
 * combinations move from the Master object into program data before any save, and they are
 * reloaded into Master after a file is opened. Help, update and purchase items open a URL built by
 * the application's URL factory. The tips dialog, the about box and the chat dialogs are each
 * created fresh on every click and shown modelessly.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Win32;
using Pleasant.Net;
using Pleasant.Security.Wpf;
using Pleasant.Tips;
using Pleasant.Wpf.Components;
using ZendaVia.Client.Wpf;

namespace KeywordBuilder
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {

        #region Constructors
        public MainWindow()
        {
            InitializeComponent();
        }
        #endregion

        #region Menu Event Handlers
        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void miAbout_Click(object sender, RoutedEventArgs e)
        {
            // The about box and the help item both use the support URL from the same factory.
            var about = new AboutBox("Pleasant KeywordBuilder", Properties.AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Support));
            about.Show();
        }

        private void miViewHelp_Click(object sender, RoutedEventArgs e)
        {
            WebHelper.OpenInBrowser(Properties.AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Support));
        }

        private void miViewTips_Click(object sender, RoutedEventArgs e)
        {
            // The tips come from the application resource named "Tips", and the cast fails at
            // runtime if that resource holds a value of another type.
            var tips = new TipDialog((IList<System.Windows.Documents.FlowDocument>)Application.Current.Resources["Tips"]);

            tips.Show();
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var tips = new TipDialog((IList<System.Windows.Documents.FlowDocument>)Application.Current.Resources["Tips"]);
            // This builds the same dialog as the tips menu item, but it calls ShowOnStartup
            // instead of Show.
            tips.ShowOnStartup();
        }

        private void miChat_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new ChatDialog();
            dlg.Show();
        }

        private void miReqFeature_Click(object sender, RoutedEventArgs e)
        {
            var chatDialog = new ChatDialog();
            chatDialog.Show();
        }

        private void miNewVersion_Click(object sender, RoutedEventArgs e)
        {
            WebHelper.OpenInBrowser(Properties.AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.CheckForUpdates));
        }

        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            var chatDialog = new ChatDialog();
            chatDialog.Show();
        }


        #endregion

        #region Registration code

        private void miPurchaseKey_Click(object sender, RoutedEventArgs e)
        {
            WebHelper.OpenInBrowser(Properties.AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy));
        }

        private void miEnterKey_Click(object sender, RoutedEventArgs e)
        {
            RegistrationHandler.Instance.Register();
        }

        private void miLicenseInfo_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.Wpf.Components.InfoDialog.DisplayMessage("Pleasant KeywordBuilder is registered to:\n" + RegistrationHandler.Instance.UserInfo, "License User Information");
        }
        #endregion

        #region File All Handlers

        private void MainWindow_Closed(object sender, EventArgs e)
        {
            // Closing the window saves program data first and then ends the whole application
            // explicitly, so no other open window keeps the process alive.
            ProgramData.Instance.Save();
            Application.Current.Shutdown();
        }

        private void miNew_Click(object sender, RoutedEventArgs e)
        {
            ProgramData.Instance.New();
        }

        private void miOpen_Click(object sender, RoutedEventArgs e)
        {
            var ofd = new OpenFileDialog();
            ofd.Filter = "Pleasant Keyword Builder (*.pkb)|*.pkb";
            ofd.DefaultExt = ".pkb";
            // ShowDialog returns a nullable bool, so comparing it with true makes both a cancel
            // (false) and null skip the open.
            if (ofd.ShowDialog() == true)
            {
                ProgramData.Instance.Open(ofd.FileName);
                // This must run after Open so that Master picks up the selected combinations
                // stored in the newly loaded data.
                ProgramData.Instance.Master.LoadSelectedCombinations();
            }
        }


        private void miSave_Click(object sender, RoutedEventArgs e)
        {
            // The selected combinations are copied into program data before saving, or the file
            // would not contain the current selection.
            ProgramData.Instance.Master.SaveSelectedCombinations();
            // When Save reports false, the user is given the Save As dialog instead.
            if (!ProgramData.Instance.Save())
            {
                SaveAs();
            }
        }

        private void miSaveAs_Click(object sender, RoutedEventArgs e)
        {
            ProgramData.Instance.Master.SaveSelectedCombinations();
            SaveAs();
        }

        private void SaveAs()
        {
            var sfd = new SaveFileDialog();
            sfd.Filter = "Pleasant Keyword Builder (*.pkb)|*.pkb";
            sfd.DefaultExt = ".pkb";
            if (sfd.ShowDialog() == true)
            {
                // If the dialog is cancelled, nothing is written, even though the selections were
                // already copied into program data.
                ProgramData.Instance.SaveAs(sfd.FileName);
            }

        }

        #endregion

        #region Results Handlers

        private void UpdateResultsButton_Click(object sender, RoutedEventArgs e)
        {
            // Recomputes the comparison results on demand rather than after every edit.
            ProgramData.Instance.Master.UpdateComparisonResults();
        }

        #endregion

    }
}
