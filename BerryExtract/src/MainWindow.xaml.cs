/*
 * Code-behind for the main window, which opens a backup file, filters its messages and exports or
 * prints them. The loaded IpdData lives in DataContext, and every export and print handler reads
 * it from there. The dates in TimeRangeCtrl and the selection in ContactsListBox together form one
 * filter, MessageInFilter. The grid's filter event and printing both use it, and changes to either
 * input refresh the grid. Registration state is read in the constructor and again on every
 * registration status change. The window subscribes to those changes on Loaded and unsubscribes on
 * Closed. Many menu items only record which feature was used and then show a "Feature Unavailable"
 * dialog that links to the purchase page.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using BerryExtract.Data;
using BerryExtract.Properties;

namespace BerryExtract
{
    public partial class MainWindow
    {
        /// <summary>
        /// Defaults to false. CheckRegistrationInfo sets it from the "Edition" app setting,
        /// lower-cased and compared with "deluxe", so "Deluxe" or "DELUXE" also count.
        /// </summary>
        public static readonly DependencyProperty IsDeluxeEditionProperty = DependencyProperty.Register("IsDeluxeEdition", typeof(bool), typeof(MainWindow), new UIPropertyMetadata(false));
        /// <summary>
        /// Nullable, with a default of null: true or false comes only from a registered result, and
        /// null means the registration check gave no answer. Because both values are dependency
        /// properties, bindings see each change.
        /// </summary>
        public static readonly DependencyProperty UserHasDeluxeRegistrationProperty = DependencyProperty.Register("UserHasDeluxeRegistration", typeof(bool?), typeof(MainWindow), new UIPropertyMetadata(null));

        public bool IsDeluxeEdition
        {
            get { return (bool)GetValue(IsDeluxeEditionProperty); }
            set { SetValue(IsDeluxeEditionProperty, value); }
        }

        public bool? UserHasDeluxeRegistration
        {
            get { return (bool?)GetValue(UserHasDeluxeRegistrationProperty); }
            set { SetValue(UserHasDeluxeRegistrationProperty, value); }
        }

        /// <summary>
        /// Combines both sources and treats a null registration as false. For example, a null
        /// registration with a deluxe config gives true, and a false registration with a deluxe
        /// config also gives true, because the OR does not let a definite registration override the
        /// config.
        /// </summary>
        public bool DeluxeEditionMode
        {
            get { return (UserHasDeluxeRegistration ?? false) || IsDeluxeEdition; }
        }

        /// <summary>
        /// InitializeComponent must run first because miLicenseMenu and TimeRangeCtrl are created
        /// by it. The registration menu is attached to the license menu item and given the purchase
        /// URL.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            // Menus
            new Pleasant.Security.Wpf.RegistrationMenu(this.miLicenseMenu, AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy));
            
            // Registration
            CheckRegistrationInfo();

            // Init TimeRangeSelector

            ResetTimeRangeCtrlDates();
        }
        /// <summary>
        /// Widens the range to the full DateTimeOffset span so the time check accepts practically
        /// every message. MessageInFilter treats EndDate as exclusive, so only a date exactly equal
        /// to MaxValue would fail.
        /// </summary>
        private void ResetTimeRangeCtrlDates()
        {
            TimeRangeCtrl.StartDate = DateTimeOffset.MinValue;
            TimeRangeCtrl.EndDate = DateTimeOffset.MaxValue;
        }

        /// <summary>
        /// Runs at construction and again through RegistrationChanged. Each call overwrites both
        /// properties, so it is safe to repeat.
        /// </summary>
        private void CheckRegistrationInfo()
        {
            string name;
            DateTimeOffset? expiry;
            System.Collections.Generic.IList<string> supportedFeatures;
            // Only a Registered result sets a definite true or false. Any other result leaves null,
            // meaning undetermined, so the config edition applies.
            var regResult = App.RegistrationInfo.IsRegistered(out name, out expiry, out supportedFeatures);
            // The registration can grant deluxe only if its feature list holds the exact entry
            // "Deluxe Edition".
            if (regResult == Pleasant.Registration.RegistrationResult.Registered)
                UserHasDeluxeRegistration = (supportedFeatures.Contains("Deluxe Edition"));
            else
                UserHasDeluxeRegistration = null;

            // Set independently of the registration result; DeluxeEditionMode is what combines the
            // two.
            IsDeluxeEdition = System.Configuration.ConfigurationManager.AppSettings["Edition"].ToLower() == "deluxe";
        }

        private void miExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void miAbout_Click(object sender, RoutedEventArgs e)
        {
            // Shown without an owner and not modal, so it stays open on its own while the main
            // window remains usable.
            Window box = new Pleasant.Wpf.Components.AboutBox("Berry Extract", AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Main));
            box.Show();
        }

        private void miViewHelp_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.Net.WebHelper.OpenInBrowser(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Support));
        }

        private void miViewTips_Click(object sender, RoutedEventArgs e)
        {
            // The tips come from the application resource "Tips", which must be a list of
            // FlowDocument or the cast throws. The dialog is modal and owned by this window.
            Window w = new Pleasant.Tips.TipDialog((System.Collections.Generic.IList<FlowDocument>)Application.Current.Resources["Tips"]);
            w.Owner = this;
            w.ShowDialog();
        }

        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // ShowOnStartup leaves the decision about showing to the tip dialog. Subscribing here
            // pairs with the unsubscribe in MainWindow_Closed, so the shared registration handler
            // keeps no reference to a closed window.
            new Pleasant.Tips.TipDialog((System.Collections.Generic.IList<FlowDocument>)Application.Current.Resources["Tips"]) { Owner=this}.ShowOnStartup();
            Pleasant.Security.Wpf.RegistrationHandler.Instance.StatusChanged += RegistrationChanged;
        }
        private void RegistrationChanged(object sender, EventArgs e)
        {
            // Re-reading the state is what updates both registration properties and any bindings
            // on them while the app is running.
            CheckRegistrationInfo();
        }

        private void miChat_Click(object sender, RoutedEventArgs e)
        {
            // Opens a new chat window that is not modal on every click.
            new ZendaVia.Client.Wpf.ChatDialog().Show();
        }

        private void miReqFeature_Click(object sender, RoutedEventArgs e)
        {
            new ZendaVia.Client.Wpf.ChatDialog().Show();
        }
        private void miNewVersion_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.Net.WebHelper.OpenInBrowser(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.CheckForUpdates));
        }
        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            new ZendaVia.Client.Wpf.ChatDialog().Show();
        }

        private void miPurchaseKey_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.Net.WebHelper.OpenInBrowser(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy));
        }

        /// <summary>
        /// Unsubscribes first, then shuts down the whole application. Closing the main window
        /// therefore ends the process even while windows without an owner, such as the About box or
        /// a chat dialog, are still open.
        /// </summary>
        private void MainWindow_Closed(object sender, EventArgs e)
        {
            Pleasant.Security.Wpf.RegistrationHandler.Instance.StatusChanged -= RegistrationChanged;
            Application.Current.Shutdown();
        }

        #region Contact Import, Message Extraction and Export

        /// <summary>
        /// The file filter allows both .ipd and .bbb extensions.
        /// </summary>
        private void miOpen_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.OpenFileDialog()
                          {
                              DefaultExt = ".ipd",
                              Filter = "BlackBerry Backup Files (.ipd, .bbb)|*.ipd;*.bbb"
                          };
            var result = dlg.ShowDialog(this);

            // ShowDialog returns bool?. Both null and false mean the user cancelled, so nothing is
            // loaded.
            if (result ?? false)
            {
                // Replaces any previously loaded data. Selecting every contact afterwards means no
                // contact is filtered out at first.
                DataContext = new IpdData(dlg.FileName, true, true, true);
                ContactsListBox.SelectAll();
            }
        }

        /// <summary>
        /// Only the file name is passed, so the current date and contact filter do not restrict
        /// what is written.
        /// </summary>
        private void miExportCsv_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.SaveFileDialog()
            {
                DefaultExt = ".csv",
                Filter = "Csv Files (.csv)|*.csv"
            };
            var result = dlg.ShowDialog(this);

            if (result ?? false)
            {
                (DataContext as IpdData).ExportAllMessagesToCsv(dlg.FileName);
            }
        }

        private void miExportTxt_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.SaveFileDialog()
            {
                DefaultExt = ".txt",
                Filter = "Text Files (.txt)|*.txt"
            };
            var result = dlg.ShowDialog(this);

            if (result ?? false)
            {
                (DataContext as IpdData).ExportAllMessagesToTxt(dlg.FileName);
            }
        }

        /// <summary>
        /// Each locked feature follows the same two steps: it resolves the feedback sender from the
        /// service container and records a usage name, then shows a modal dialog centred on this
        /// window with a link to the purchase URL.
        /// </summary>
        private void miContacts_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("ImportContacts");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation=WindowStartupLocation.CenterOwner, Title="Feature Unavailable" };
            box.ShowDialog();
        }

        /// <summary>
        /// Same pattern; the usage name recorded is "ImportSchedule".
        /// </summary>
        private void miSchedule_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("ImportSchedule");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Title = "Feature Unavailable" };
             box.ShowDialog();
        }

        private void miNotes_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("ImportNotes");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Title = "Feature Unavailable" };
             box.ShowDialog();
        }

        private void miExportPdf_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("ExportPdf");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Title = "Feature Unavailable" };
             box.ShowDialog();
        }

        /// <summary>
        /// Same pattern; the usage name recorded is "ExtractPicturesFromMMS".
        /// </summary>
        private void miPictures_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("ExtractPicturesFromMMS");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Title = "Feature Unavailable" };
             box.ShowDialog();
        }

        private void miLegal_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("LegalVerification");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Title = "Feature Unavailable" };
             box.ShowDialog();
        }

        private void miSearch_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("Search");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Title = "Feature Unavailable" };
             box.ShowDialog();
        }

        /// <summary>
        /// Same pattern; the usage name recorded is "ColourTheme".
        /// </summary>
        private void miTheme_Click(object sender, RoutedEventArgs e)
        {
            Pleasant.DependencyInjection.Service.Get<AutoFeedback.Client.AutoFeedbackSender>().SendFeatureUsage("ColourTheme");
            Window box = new Pleasant.Wpf.Components.MessageAndLinkDialog("The feature you are trying to use is unavailable in this version of Berry Extract. Please visit the following link for information on more advanced versions.", new Uri(AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Buy)), "More Information") { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner, Title = "Feature Unavailable" };
            box.ShowDialog();
        }

        /// <summary>
        /// A help dialog with a fixed documentation link, shown modally.
        /// </summary>
        private void useDM_Click(object sender, RoutedEventArgs e)
        {
            Window dlg = new Pleasant.Wpf.Components.MessageAndLinkDialog(
                "The first step is to create a backup file using your BlackBerry Desktop Manager software that came with your phone. Please visit the following link for details and help.",
                new Uri("http://docs.example/Documentation/Berry_Extract/Creating_Backup_File"), "Details And Help")
            {
                WindowStartupLocation=WindowStartupLocation.CenterOwner,
                Owner=this,
                Title="Create A Backup File"
            };
            
            dlg.ShowDialog();
        }

        /// <summary>
        /// The clicked element must carry its own ContextMenu. Setting PlacementTarget to the
        /// window positions the menu relative to the window rather than the button.
        /// </summary>
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            var cm = (sender as FrameworkElement).ContextMenu;
            cm.PlacementTarget = this;
            cm.IsOpen = true;
        }

        /// <summary>
        /// Applies MessageInFilter directly to all messages rather than reading the grid's view, so
        /// the printout matches the grid. The date range and the selected contacts' phone numbers
        /// are also passed to the report.
        /// </summary>
        private void miPrint_Click(object sender, RoutedEventArgs e)
        {
            var di = DataContext as IpdData;
            IpdData.NiceReport(di.AllMessages.Where(MessageInFilter), TimeRangeCtrl.StartDate, TimeRangeCtrl.EndDate, ContactsListBox.SelectedItems.Cast<ContactSelectManyPhoneNumbersView>().Select(c => c.PhoneNumber).ToList()).PrintOrDesign();
        }

        #endregion

        #region Filtering

        /// <summary>
        /// Handler for the grid's CollectionViewSource filter. Items that are not IMessage are
        /// always rejected.
        /// </summary>
        private void AllMessagesView_Filter(object sender, FilterEventArgs e)
        {
            var message = e.Item as IMessage;

            // Filter by Time Range
            e.Accepted = message != null && MessageInFilter(message);
        }

        /// <summary>
        /// The time check includes StartDate and excludes EndDate. Phone numbers on both sides are
        /// reduced with Contact.BareNumber before comparing. A message whose number matches no
        /// listed contact passes regardless of the selection; otherwise at least one selected
        /// contact must share its number. For example, with contacts A and B listed and only A
        /// selected, a message from A passes, one from B is rejected, and one from an unlisted
        /// number passes.
        /// </summary>
        private bool MessageInFilter(IMessage message)
        {
            bool accepted = message.Date >= TimeRangeCtrl.StartDate && message.Date < TimeRangeCtrl.EndDate;

            // Filter by Contact
            if (accepted)
            {
                var viewCollection = ContactsListBox.SelectedItems;
                var list = ContactsListBox.Items;
                // Each call rebuilds the bare-number list from every listed contact, once for each
                // message filtered.
                if (!list.Cast<ContactSelectManyPhoneNumbersView>().Select(c => Contact.BareNumber(c.PhoneNumber)).Contains(Contact.BareNumber(message.Number)))
                    return true;
                return viewCollection.Cast<ContactSelectManyPhoneNumbersView>().Select(c => Contact.BareNumber(c.PhoneNumber)).Contains(Contact.BareNumber(message.Number));
            }

            return false;
        }

        private void ClearFilterDatesButton_Click(object sender, RoutedEventArgs e)
        {
            ResetTimeRangeCtrlDates();
        }
        #endregion

        /// <summary>
        /// Only changes to StartDate and EndDate affect filtering; any other property name is
        /// ignored.
        /// </summary>
        private void TimeRangeCtrl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "StartDate":
                case "EndDate":
                    RefreshMessagesGrid();
                    break;
            }
        }

        private void RefreshMessagesGrid()
        {
            // Refreshing the default view re-runs AllMessagesView_Filter over every item. The view
            // is null while the grid has no ItemsSource, for example before a file is opened.
            var view = CollectionViewSource.GetDefaultView(MessagesGrid.ItemsSource);
            if (view != null)
                view.Refresh();
        }

        private void ContactsButton_Click(object sender, RoutedEventArgs e)
        {
            // Toggles the popup, so the same button both opens and closes it.
            ContactsPopup.IsOpen = !ContactsPopup.IsOpen;
        }

        private void ClosePopupButton_Click(object sender, RoutedEventArgs e)
        {
            ContactsPopup.IsOpen = false;
        }

        /// <summary>
        /// Any change in the contact selection, including SelectAll when a file opens, re-filters
        /// the grid.
        /// </summary>
        private void ContactsListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshMessagesGrid();
        }

        private void ContactsGridAllButton_Click(object sender, RoutedEventArgs e)
        {
            ContactsListBox.SelectAll();
        }

        private void ContactsGridNoneButton_Click(object sender, RoutedEventArgs e)
        {
            // Clears the selection, which raises SelectionChanged and refreshes the grid. With
            // nothing selected, only messages from numbers outside the contact list remain.
            ContactsListBox.SelectedIndex = -1;
        }

        /// <summary>
        /// Only the file name is passed to the export, so the current contact selection does not
        /// limit the contacts written.
        /// </summary>
        private void ContactsGridExportToCSVButton_Click(object sender, RoutedEventArgs e)
        {
            var dlg = new Microsoft.Win32.SaveFileDialog()
            {
                DefaultExt = ".csv",
                Filter = "Csv Files (.csv)|*.csv"
            };
            var result = dlg.ShowDialog(this);

            if (result ?? false)
            {
                (DataContext as IpdData).ExportAllContactsToCsv(dlg.FileName);
            }
        }    
    }
}
