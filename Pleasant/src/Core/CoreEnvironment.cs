using System;
using System.Linq;
using Microsoft.Win32;

namespace Pleasant.Core
{
	public static class CoreEnvironment
	{
		// The Release value of each .NET Framework 4.5 and later, newest first.
		private static readonly System.Tuple<int, decimal>[] Releases =
		{
			System.Tuple.Create(528040, 4.8m), System.Tuple.Create(461808, 4.72m), System.Tuple.Create(461308, 4.71m), System.Tuple.Create(460798, 4.7m),
			System.Tuple.Create(394802, 4.62m), System.Tuple.Create(394254, 4.61m), System.Tuple.Create(393295, 4.6m), System.Tuple.Create(379893, 4.52m),
			System.Tuple.Create(378675, 4.51m), System.Tuple.Create(378389, 4.5m),
		};

		/// <summary>
		/// The newest .NET Framework installed (4.72 for 4.7.2), from the registry; else the
		/// version of the running framework.
		/// </summary>
		public static decimal NewestFrameworkAvailable
		{
			get
			{
				using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
				{
					if (key?.GetValue("Release") is int release)
						return Releases.FirstOrDefault(r => release >= r.Item1)?.Item2 ?? 4.0m;
				}
				return Environment.Version.Major + Environment.Version.Minor / 10m;
			}
		}
	}

	public static class CoreEnum
	{
		public static object Parse(Type enumType, string value) => Enum.Parse(enumType, value);
	}
}
