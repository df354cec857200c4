using System.ServiceProcess;

namespace PleasantServiceHost {
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main() {
            // Runs the one host service under the service control manager until it stops.
            ServiceBase[] ServicesToRun;

            ServicesToRun = new ServiceBase[] { 
				new PleasantServiceHost() 
			};

            ServiceBase.Run(ServicesToRun);
        }
    }
}
