using System;

namespace Pleasant
{
	/// <summary>One shared instance of each type, made on first use; its parameterless constructor may be protected.</summary>
	public static class SingletonFactory
	{
		public static T Get<T>() => Holder<T>.Instance.Value;

		private static class Holder<T>
		{
			public static readonly Lazy<T> Instance = new Lazy<T>(() => (T)Activator.CreateInstance(typeof(T), true));
		}
	}
}

namespace Pleasant.Core
{
	/// <summary>Writes content to a temp file named realFileName and gives its path.</summary>
	public interface ITempFileGenerator
	{
		string GetFile(byte[] content, string realFileName);
	}

	internal class TempFileGenerator : ITempFileGenerator
	{
		public string GetFile(byte[] content, string realFileName) => CoreFile.GetFile(content, realFileName);
	}
}

namespace Pleasant.Core.ValueProviders
{
	/// <summary>A value kept for the whole application or request.</summary>
	public interface IGlobalValueProvider<T>
	{
		T Value { get; set; }
	}
}
