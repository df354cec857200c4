using System;
using System.Windows;
using Pleasant.Special;
using Pleasant.Wpf.Components;
using Pleasant.Wpf.Core;

namespace Pleasant.Wpf
{
    public class PleasantWpfApplication : Application
    {

        #region Constructor

        public PleasantWpfApplication()
        {
            // Overrides of Application_Startup must call the base method to keep the exception
            // handlers and PumpedEvent routing.
            Startup += this.Application_Startup;
        }

        #endregion


        #region Public Methods

        protected virtual void Application_Startup(object sender, StartupEventArgs startupEventArgs)
        {
            AttachExceptionHandlers();
            // PumpedEvent actions are queued on the dispatcher of whichever thread raises them.
            PumpedEvent.Handler = PumpedEventWpfHandler.Handle;
        }

        /// <summary>
        /// What the constructor's startup does, for an application that does not derive from this
        /// class: unhandled exceptions shown in the exception dialog, PumpedEvent work queued on
        /// the dispatcher.
        /// </summary>
        public static void Initialize(Application application)
        {
            ExceptionDialog.AttachExceptionHandlers(application);
            PumpedEvent.Handler = PumpedEventWpfHandler.Handle;
        }

        protected virtual void AttachExceptionHandlers()
        {
            ExceptionDialog.AttachExceptionHandlers(this);
        }

        protected void AddResource(Uri addUri)
        {
            // The loaded component must be a ResourceDictionary or the cast throws.
            Current.Resources.MergedDictionaries.Add((ResourceDictionary)LoadComponent(addUri));
        }

        #endregion

    }
}
