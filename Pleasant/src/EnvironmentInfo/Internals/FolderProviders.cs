using System;
using System.IO;
using System.Reflection;

namespace Pleasant.EnvironmentInfo.Internals
{
	/// <summary>The program's entry assembly (none in a web site, whose module names its own).</summary>
	internal class EntryAssemblyProvider : IPrimaryAssemblyProvider
	{
		public Assembly PrimaryAssembly => Assembly.GetEntryAssembly();
	}

	/// <summary>The version of the primary assembly, and the time its file was built.</summary>
	internal class PrimaryAssemblyVersionInfoProvider : IVersionInfoProvider
	{
		private readonly IPrimaryAssemblyProvider _assemblyProvider;

		public PrimaryAssemblyVersionInfoProvider(IPrimaryAssemblyProvider assemblyProvider)
		{
			_assemblyProvider = assemblyProvider;
		}

		public Version Version => _assemblyProvider.PrimaryAssembly?.GetName().Version ?? new Version(0, 0, 0, 0);

		public DateTimeOffset? BuildDate
		{
			get
			{
				var location = _assemblyProvider.PrimaryAssembly?.Location;
				return String.IsNullOrEmpty(location) ? (DateTimeOffset?)null : new DateTimeOffset(File.GetLastWriteTimeUtc(location));
			}
		}
	}

	/// <summary>The product name of the primary assembly, else its name.</summary>
	internal class PrimaryAssemblyFolderNameProvider : IProductFolderNameProvider
	{
		private readonly IPrimaryAssemblyProvider _assemblyProvider;

		public PrimaryAssemblyFolderNameProvider(IPrimaryAssemblyProvider assemblyProvider)
		{
			_assemblyProvider = assemblyProvider;
		}

		public string Name
		{
			get
			{
				var assembly = _assemblyProvider.PrimaryAssembly ?? Assembly.GetExecutingAssembly();
				return assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? assembly.GetName().Name;
			}
		}
	}

	/// <summary>
	/// The product's folders: data under the common application data folder, temp under the
	/// user's temp folder, both in "Pleasant Solutions\{product}" and made when asked for; the bin
	/// folder of the program or site.
	/// </summary>
	internal class ProductFolderProvider : IDataFolderProvider, ITempFolderProvider, IBinFolderProvider
	{
		private readonly IProductFolderNameProvider _nameProvider;

		public ProductFolderProvider(IProductFolderNameProvider nameProvider)
		{
			_nameProvider = nameProvider;
		}

		public string DataFolder => Folder(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));

		public string TempFolder => Folder(Path.GetTempPath());

		public string BinFolder => AppDomain.CurrentDomain.RelativeSearchPath is string bin && bin.Length > 0
			? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, bin)
			: AppDomain.CurrentDomain.BaseDirectory;

		private string Folder(string root) => Directory.CreateDirectory(Path.Combine(root, "Pleasant Solutions", _nameProvider.Name)).FullName;
	}
}
