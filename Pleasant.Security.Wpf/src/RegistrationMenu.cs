/*
 * Adds license actions to an existing menu item and keeps their text and visibility in step with
 * RegistrationHandler.Instance. The constructor adds View, Purchase, Enter and Remove in that
 * order and subscribes to the handler's PropertyChanged. Each notification reruns
 * UpdateAppearance, which removes View and Remove while unregistered and puts them back once
 * registered. RegistrationHandler.Initialize must have run before construction, because the
 * constructor uses the handler instance directly.
 */
namespace Pleasant.Security.Wpf
{
    using System;
    using System.Timers;
    using System.Windows;   
    using System.Windows.Threading;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Collections.Generic;
    
    using Pleasant.Net;
    using Pleasant.Wpf.Components;

    public class RegistrationMenu
    {
        private MenuItem miPurchase;
        private MenuItem miEnter;
        private MenuItem miView;
        private MenuItem miRemove;
        
        public string PurchaseUrl {get; set;}

        public MenuItem Root { get; private set; }

        public RegistrationMenu(MenuItem root, string purchaseUrl)
        {
            // Set
            Root = root;
            PurchaseUrl = purchaseUrl;

            // View
            miView = new MenuItem();
            miView.Header = "View License";
            miView.Click += miViewClick;
            Root.Items.Add(miView);

            // Purchase
            miPurchase = new MenuItem();
            miPurchase.Click += miPurchaseKey_Click;
            Root.Items.Add(miPurchase);

            // Enter
            miEnter = new MenuItem();
            miEnter.Click += miEnterKey_Click;
            Root.Items.Add(miEnter);

            // Remove
            miRemove = new MenuItem();
            miRemove.Header = "Remove License";
            miRemove.Click += miRemoveKey_Click;
            Root.Items.Add(miRemove);

            // Hook
            RegistrationHandler.Instance.PropertyChanged += RegistrationInstance_PropertyChanged;

            // Needed at once: Purchase and Enter get their headers only here, and in the
            // unregistered state View and Remove must be dropped.
            UpdateAppearance();
        }

        private void RegistrationInstance_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each status change raises four notifications, so this runs several times in a row.
            // Repeats add or remove nothing, because each item is changed only when its presence
            // differs.
            UpdateAppearance();
        }

        private void UpdateAppearance()
        {
            if (!RegistrationHandler.Instance.IsRegistered)
            {
                Root.Header = "Purchase";
                if (Root.Items.Contains(miView))
                    Root.Items.Remove(miView);
                miPurchase.Header = "Purchase License";
                miEnter.Header = "Enter License";

                if (Root.Items.Contains(miRemove))
                    Root.Items.Remove(miRemove);
            }
            // Is Registered
            else
            {
                Root.Header = "License";

                // Inserting at 0 and at Count puts View first and Remove last, restoring the
                // constructor's order.
                if (!Root.Items.Contains(miView))
                    Root.Items.Insert(0, miView);

                miPurchase.Header = "Purchase Another License";
                miEnter.Header = "Change License";

                if (!Root.Items.Contains(miRemove))
                    Root.Items.Insert(Root.Items.Count, miRemove);
            }
        }
        
        private void miPurchaseKey_Click(object sender, RoutedEventArgs e)
        {
            WebHelper.OpenInBrowser(PurchaseUrl);
        }

        private void miEnterKey_Click(object sender, RoutedEventArgs e)
        {
            // A change in registration raises PropertyChanged, which updates this menu through the
            // handler subscription.
            RegistrationHandler.Instance.Register();
        }
        
        private void miViewClick(object sender, RoutedEventArgs e)
        {
            InfoDialog.DisplayMessage("Registered to:" + Environment.NewLine + RegistrationHandler.Instance.UserInfo, "Registration Information");
        }

        private void miRemoveKey_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(
                "Are you sure you want to remove the license (unregister) this program?",
                "Unregister?",
                MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // If no trial is running, UpdateStatus may follow the removal with the key prompt.
                RegistrationHandler.Instance.Unregister();
            }
        }
    }
}
