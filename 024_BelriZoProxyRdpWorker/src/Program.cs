using Autofac;
using BelriZo.Business.Data;
using Pleasant;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;

namespace BelriZo.Proxy.Rdp.Worker
{
	public class Program
	{
		/// <summary>
		/// Each step depends on the one before: the container first, then the database, activation
		/// and seed data.
		/// </summary>
		internal static void Main()
		{
			// init IoC
			PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ServiceModuleLevel(), new ApplicationModuleLevel());

			// initialize BelriZoDatabase
			BelriZoDatabase.Initialize();

			// Initialize Activation information
			PasswordServerActivation.Initialize(Service.Get<Pleasant.Activation.ActivationManager>());

			// Initialize seed data
			DatabaseInitializer.Initialize(
				PasswordServerActivation.EditAccessLevels,
				PasswordServerActivation.EditEmailTemplates,
				PasswordServerActivation.IsRegistered,
				false);

			// The certificate is loaded before the host starts, so the proxy never runs without
			// it.
			RdpProxyService.InitializeCertificate();

			// Host the Proxy host
			var proxyHost = new RdpProxyHost();
			proxyHost.Start ();
		}


		/// <summary>
		/// With no location given, this relaunches the current entry executable, so it needs no
		/// path of its own.
		/// </summary>
		public static void StartProcess(string location = null)
		{
			// The child gets no arguments, no window and no shell; UseShellExecute must stay
			// false, or redirecting output throws.
			var startInfo = new System.Diagnostics.ProcessStartInfo
			{
				Arguments = "",
				RedirectStandardOutput = true,
				UseShellExecute = false,
				CreateNoWindow = true,
                FileName = location ?? System.Reflection.Assembly.GetEntryAssembly().Location
            };
			System.Diagnostics.Process.Start(startInfo);
		}
    }
}
