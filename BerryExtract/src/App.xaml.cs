/*
 * Starts the WPF application behind a splash screen, sets up dependency injection and exception
 * dialogs, then lets the main window open only for a trial or registered user. Main builds the
 * App, loads its XAML through InitializeComponent and runs it. OnStartup sets up the registration
 * handler from a key file and an embedded public key, then starts the ZendaVia manager with the
 * resulting registration data. Later registration status changes are handled in
 * RegistrationHandler_StatusChanged, which either closes the window or pushes the new data to
 * ZendaVia and restarts the application.
 */
using System;
using System.Windows;
using Pleasant.Core;
using Pleasant.Security;
using Pleasant.Registration;
using Pleasant.Security.Wpf;
using Pleasant.Wpf.Components;
using ZendaVia.Client.Wpf;
using MessageBox = System.Windows.MessageBox;

namespace BerryExtract
{
    public class App : Application
    {
        /// <summary>
        /// Static so the status-change handler and other code can read it after OnStartup assigns
        /// it.
        /// </summary>
        public static Registration RegistrationInfo;

        /// <summary>
        /// Guards InitializeComponent so the app XAML is loaded at most once.
        /// </summary>
        private bool _contentLoaded;

        protected override void OnStartup(StartupEventArgs e)
        {
            Pleasant.Autofac.PleasantAutofac.Initialize(new Pleasant.DependencyInjection.NullModuleLevel(), new Pleasant.DependencyInjection.DefaultModuleLevel(), new Pleasant.DependencyInjection.ApplicationModuleLevel());
            // Enable useful exception handing
            ExceptionDialog.AttachExceptionHandlers(this);

            RegistrationInfo = new Registration("BerryExtract", "KeyFile.txt", "<RSAKeyValue><Modulus>2DEpAMy4IGvrHu8Q/P7R5GlplJu0+4I9t+GqB3c25bJjm+/TYbdmu3RhN3mnmdlAuyiHSwr+Ef3jO9Xxaefz2keVyuL0OGW0JlIdoDyM1/JXS/dFGVK4Ct83943Tv8mxiPN2fUfYiFOL/kF3ZlR17KbfVHf15imNfJZVTPwpVOoQ/p9frQ9UaA7oHaoyI7tJvnVad9oEM5F71viO+FPZkqIbsDsjX1nSGrXsizHaF037wHYAGQva2cXBEs7HYVbkN1x5G9y6g9jTGtZsVlVGtKoWRACIgdRdCuktBk3ahJuRVcS1+RXXPwiVENAP438h+6LHzySzeRjoqnbzcVf1tQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>");
            RegistrationHandler.Initialize(new TrialInfinite(), RegistrationInfo, false, "Berry Extract", BerryExtract.Properties.AppInfo.UrlFactory.GetUrl(Pleasant.Products.ProductUrlAction.Main));
            RegistrationHandler.Instance.StatusChanged += RegistrationHandler_StatusChanged;
            ZendaViaManager.Instance.Start(RegistrationHandler.Instance.RegistrationInfo, RegistrationHandler.Instance.RegistrationKeyHash);
            base.OnStartup(e);

            // Without a trial or registration no window is created and the app shuts down straight
            // after startup.
            if (RegistrationHandler.Instance.IsTrialOrRegistered)
            {
                MainWindow = new MainWindow();
                MainWindow.Show();
            }
            else
            {
                Shutdown();
            }
        }

        void RegistrationHandler_StatusChanged(object sender, EventArgs e)
        {
            // Shutdown if trial expired or non-subscriber.
            if (!RegistrationHandler.Instance.IsTrialOrRegistered)
            {
                MainWindow.Close();
            }
            else
            {
                // Both values are copied from the handler so ZendaVia uses the updated
                // registration before fetching messages.
                ZendaViaManager.Instance.UserInfo.RegistrationInfo = RegistrationHandler.Instance.RegistrationInfo;
                ZendaViaManager.Instance.UserInfo.RegistrationKeyHash = RegistrationHandler.Instance.RegistrationKeyHash;
                ZendaViaManager.Instance.GetAndConfirmMessages();

                MessageBox.Show("Updated Registration: Restarting.");
                // CodeBase is the executing assembly's location as a URI, passed to CoreProcess to
                // start a new instance before this window closes.
                string cb = System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase;
                var coreProcess = new CoreProcess(cb);
                coreProcess.Start();
                MainWindow.Close();
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;
            System.Uri resourceLocator = new System.Uri("/BerryExtract;component/app.xaml", System.UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            // Passing true makes the splash screen close by itself once the application has
            // loaded.
            var ss = new SplashScreen("splash_logo.png");
            ss.Show(true);

            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
