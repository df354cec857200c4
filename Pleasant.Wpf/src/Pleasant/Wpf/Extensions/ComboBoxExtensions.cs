/*
 * Sizes a ComboBox to fit its widest item. Setting the attached ComboBoxWidthFromItems property to
 * true hooks Loaded, and the Loaded handler queues SetWidthFromItems at ContextIdle priority.
 * SetWidthFromItems opens the drop-down through the automation peer so that item containers get
 * generated. A shared handler on StatusChanged and DropDownOpened then measures every container,
 * sets Width, unhooks itself and collapses the drop-down again.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Pleasant.Wpf.Extensions
{
    public static class ComboBoxExtensions
    {

        public static void SetWidthFromItems(this ComboBox comboBox)
        {
            // Fixed extra width added to the widest item, so a widest item of 80 gives a Width of
            // 99.
            const int comboBoxWidth = 19;

            // The expand/collapse pattern opens and closes the drop-down from code, so its
            // containers exist to be measured.
            ComboBoxAutomationPeer aPeer = new ComboBoxAutomationPeer(comboBox);
            IExpandCollapseProvider expandCollapseProvider = (IExpandCollapseProvider)aPeer.GetPattern(PatternInterface.ExpandCollapse);

            // Declared as null first so the delegate can refer to itself and unsubscribe from both
            // events.
            EventHandler eventHandler = null;
            eventHandler = new EventHandler(delegate
            {
                if (comboBox.IsDropDownOpen //Make sure the dropdown is expanded or else generator will return null items
                    && comboBox.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated) //Prevent recursion
                {
                    double maxContentWidth = 0;
                    foreach (var item in comboBox.Items)
                    {
                        var comboBoxItem = comboBox.ItemContainerGenerator.ContainerFromItem(item) as ComboBoxItem;
                        // Measuring with infinite space gives each container its natural,
                        // unconstrained width.
                        comboBoxItem.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                        if (comboBoxItem.DesiredSize.Width > maxContentWidth)
                        {
                            maxContentWidth = comboBoxItem.DesiredSize.Width;
                        }
                    }
                    comboBox.Width = comboBoxWidth + maxContentWidth;

                    // Unhooking before collapsing lets the measurement run only once per call.
                    comboBox.ItemContainerGenerator.StatusChanged -= eventHandler;
                    comboBox.DropDownOpened -= eventHandler;
                    expandCollapseProvider.Collapse();
                }
            });

            // Whichever event fires once both conditions hold triggers the sizing, so the handler
            // listens to both.
            comboBox.ItemContainerGenerator.StatusChanged += eventHandler;
            comboBox.DropDownOpened += eventHandler;
            expandCollapseProvider.Expand();

        }


        public static readonly DependencyProperty ComboBoxWidthFromItemsProperty =
            DependencyProperty.RegisterAttached(
                "ComboBoxWidthFromItems",
                typeof(bool),
                typeof(ComboBoxExtensions), new UIPropertyMetadata(false, OnComboBoxWidthFromItemsPropertyChanged));

        public static bool GetComboBoxWidthFromItems(DependencyObject obj)
        {
            return (bool)obj.GetValue(ComboBoxWidthFromItemsProperty);
        }

        public static void SetComboBoxWidthFromItems(DependencyObject obj, bool value)
        {
            obj.SetValue(ComboBoxWidthFromItemsProperty, value);
        }

        public static void OnComboBoxWidthFromItemsPropertyChanged(DependencyObject dpo, DependencyPropertyChangedEventArgs e)
        {
            var comboBox = dpo as ComboBox;

            // A non-ComboBox target is ignored; true subscribes to Loaded and false unsubscribes.
            if (comboBox != null)
            {
                if ((bool)e.NewValue)
                {
                    comboBox.Loaded += OnComboBoxLoaded;
                }
                else
                {
                    comboBox.Loaded -= OnComboBoxLoaded;
                }
            }
        }


        public static void OnComboBoxLoaded(object sender, RoutedEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            Action applyAction = delegate
            {
                comboBox.SetWidthFromItems();
            };

            // ContextIdle defers sizing until higher-priority work such as layout has run.
            comboBox.Dispatcher.BeginInvoke(applyAction, DispatcherPriority.ContextIdle);
        }



    }
}
