using System;
using Autofac;
using BelriZo.Business.Data;
using BelriZo.Configuration;
using MelveTec;
using Pleasant;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;

namespace BelriZo.Proxy.Rdp.Worker
{
	public class Program
	{
		private const string DatabaseTypeVariable = "PrimaryDatabaseType";

		/// <summary>
		/// Each step depends on the one before: the container first, then the database, activation
		/// and seed data.
		/// </summary>
		internal static void Main()
		{
			// Started by the server (StartProcess), the worker works on the server's database, not on the one its
			// own config names.
			var database = Environment.GetEnvironmentVariable(BelriZoDatabase.ConnectionName);
			if (database != null)
				Database.AddInternalConnectionStringSettings(BelriZoDatabase.ConnectionName, Environment.GetEnvironmentVariable(DatabaseTypeVariable), database);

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
		/// path of its own. The worker is handed this program's database and web site port (in its environment).
		/// </summary>
		public static System.Diagnostics.Process StartProcess(string location = null)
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
			var database = Database.GetInternalConnectionStringSetting(BelriZoDatabase.ConnectionName);
			startInfo.EnvironmentVariables[BelriZoDatabase.ConnectionName] = database.ConnectionString;
			startInfo.EnvironmentVariables[DatabaseTypeVariable] = database.ProviderName;
			startInfo.EnvironmentVariables[RdpProxyPrimaryPortProvider.PortName] = Service.Get<IPrimaryPortProvider>().Port.ToString();
			return System.Diagnostics.Process.Start(startInfo);
		}
    }
}
