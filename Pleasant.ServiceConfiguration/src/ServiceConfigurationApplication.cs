/*
 * Sets the WPF startup window and stores the configuration that every window reads, so Run must be
 * called before those windows are constructed.
 */
using System;
using System.Windows;

namespace Pleasant.ServiceConfiguration
{
    public static class ServiceConfigurationApplication
    {
        internal static FunctionalityConfiguration Conf { get; set; }

        public static void Run(Application app, StartupEventArgs e, FunctionalityConfiguration conf)
        {
            app.StartupUri = new Uri("/Pleasant.ServiceConfiguration;component/ServiceConfigurationWindow.xaml", UriKind.Relative);
            Conf = conf;
        }
    }
}
