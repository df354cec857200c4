/*
 * Logs and reports unhandled exceptions in a modal dialog. Handle and OwnMessage each build a new
 * dialog, put the text into its errorMessage element and block in ShowDialog until Close is called
 * from the button. AttachExceptionHandlers sends both AppDomain and dispatcher unhandled
 * exceptions into Handle. Pressing F12 shows a message box with the version, the build date, the
 * full exception text and any loader exceptions.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using Pleasant.Extensions;
using Pleasant.Logging;

namespace Pleasant.Wpf.Components
{
    public partial class ExceptionDialog
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        private readonly IVersionInfoProvider _versionInfo;

        public Exception Exception { get; set; }

        public ExceptionDialog()
        {
            InitializeComponent();

            // Resolved once per dialog from the service container; only the F12 handler reads it.
            _versionInfo = Service.Get<IVersionInfoProvider>();
        }

        public static void Handle(Exception e)
        {
            Log.Error("Unhandled Exception", e);
            // The exception is stored so F12 can show its full text, while the dialog itself shows
            // only Message.
            new ExceptionDialog {Exception = e, errorMessage = {Text = e.Message}}.ShowDialog();
        }

        public static void OwnMessage(string msg)
        {
            // Exception stays null here, so F12 shows the version and build date followed by empty
            // lines.
            new ExceptionDialog { errorMessage = { Text = msg } }.ShowDialog();
        }

        void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.F12)
            {
                var version = "Version " + _versionInfo.Version;
                // A null BuildDate makes the null-conditional yield null, which concatenates as
                // nothing, giving " ()".
                version += " (" + _versionInfo.BuildDate?.ToLocalTime().DateTime + ")";
                var more = getLoaderExceptionTextRecursive(Exception);
                MessageBox.Show(version + "\n" + Exception + "\n" + more);
            }
        }

        /// <summary>
        /// Walks the InnerException chain and stops at the first ReflectionTypeLoadException,
        /// returning its loader exceptions one per line; if none is found it returns an empty
        /// string.
        /// </summary>
        private string getLoaderExceptionTextRecursive(Exception ex)
        {
            if(ex == null)
                return string.Empty;

            if(ex is ReflectionTypeLoadException)
                return "LoaderExceptions:\n" + ((ReflectionTypeLoadException)ex).LoaderExceptions.Select(x => x.ToString()).StringJoin("\n");

            if(ex.InnerException != null)
                return getLoaderExceptionTextRecursive(ex.InnerException);

            return string.Empty;
        }

        void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public static void AttachExceptionHandlers(System.Windows.Application App)
        {
            AppDomain.CurrentDomain.UnhandledException += HandleDomainExceptions;
            App.DispatcherUnhandledException += HandleDispatcherUnhandled;
        }

        static void HandleDomainExceptions(object sender, UnhandledExceptionEventArgs e)
        {
            Handle((Exception) e.ExceptionObject);
        }

        static void HandleDispatcherUnhandled(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            Handle(e.Exception);
            // Marking it handled lets the dispatcher keep running after the dialog closes.
            e.Handled = true;
        }
    }
}
