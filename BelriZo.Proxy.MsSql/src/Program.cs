using Pleasant;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;

namespace BelriZo.Proxy.MsSql
{
	/// <summary>
	/// The MSSQL proxy's worker process, which the proxy server host starts and stops by its name.
	/// </summary>
	public class Program
	{
		internal static void Main()
		{
			PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new ServiceModuleLevel(), new ApplicationModuleLevel());
			Service.Get<MsSqlProxyHost>().Start();
		}

		/// <summary>
		/// Launches the worker at the location, else the entry executable, with no window.
		/// </summary>
		public static void StartProcess(string location = null)
		{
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
