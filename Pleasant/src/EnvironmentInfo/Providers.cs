using System;
using System.Reflection;

namespace Pleasant.EnvironmentInfo
{
	/// <summary>The assembly that stands for the running product (its version, its name).</summary>
	public interface IPrimaryAssemblyProvider
	{
		Assembly PrimaryAssembly { get; }
	}

	public interface IVersionInfoProvider
	{
		Version Version { get; }

		DateTimeOffset? BuildDate { get; }
	}

	/// <summary>A GUID that stays the same for the user across runs.</summary>
	public interface IUserIdentifierProvider
	{
		Guid UniqueIdentifier { get; }
	}

	/// <summary>The name of the product's folders.</summary>
	public interface IProductFolderNameProvider
	{
		string Name { get; }
	}

	public interface IDataFolderProvider
	{
		string DataFolder { get; }
	}

	public interface IBinFolderProvider
	{
		string BinFolder { get; }
	}

	public interface ITempFolderProvider
	{
		string TempFolder { get; }
	}
}
