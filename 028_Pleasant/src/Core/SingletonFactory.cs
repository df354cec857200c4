using System;

namespace Pleasant.Core
{
	/// <summary>One shared instance of each type, made on first use.</summary>
	public static class SingletonFactory
	{
		public static T Get<T>() where T : new() => Holder<T>.Instance.Value;

		private static class Holder<T> where T : new()
		{
			public static readonly Lazy<T> Instance = new Lazy<T>(() => new T());
		}
	}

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
