// Starts the licensing stand-ins on the loopback addresses given by the settings
// ActivationBaseUrl and RegistrationServiceUrl (App.config), and serves until stopped.
using System;
using System.Configuration;
using System.Threading;

namespace LicensingServer
{
    public static class Program
    {
        public static void Main()
        {
            var activationBaseUrl = ConfigurationManager.AppSettings["ActivationBaseUrl"];
            var registrationServiceUrl = ConfigurationManager.AppSettings["RegistrationServiceUrl"];
            using (var activation = new ActivationServer(activationBaseUrl))
            {
                activation.Start();
                var registration = RegistrationService.Host(registrationServiceUrl);
                Console.WriteLine("Activation server stand-in at " + activationBaseUrl);
                Console.WriteLine("Registration service stand-in at " + registrationServiceUrl);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
                registration.Close();
            }
        }
    }
}
