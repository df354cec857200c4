using System;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Logging;

namespace Pleasant.Services
{
    /// <summary>
    /// The start of a service's domain: the container with the modules a service uses (as the program's other
    /// service processes set it up), and unhandled exceptions written to the log.
    /// </summary>
    public static class PleasantServiceApplication
    {
        private static readonly object _lock = new object();
        private static bool _initialized;

        public static void Initialize()
        {
            lock (_lock)
            {
                if (_initialized)
                    return;
                PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ServiceModuleLevel(), new ApplicationModuleLevel());
                AppDomain.CurrentDomain.UnhandledException += (sender, e) => LogManager.GetLogger(typeof(PleasantServiceApplication)).Fatal(e.ExceptionObject);
                _initialized = true;
            }
        }
    }
}
