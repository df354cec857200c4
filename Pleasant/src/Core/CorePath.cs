using System;
using System.IO;

namespace Pleasant.Core
{
	public static class CorePath
	{
		/// <summary>The folder of the application: the program's folder, or a web site's root.</summary>
		public static string GetApplicationFolder() => AppDomain.CurrentDomain.BaseDirectory;

		/// <summary>Creates a new empty folder in the user's temp folder and gives its path.</summary>
		public static string GetTempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
	}
}
