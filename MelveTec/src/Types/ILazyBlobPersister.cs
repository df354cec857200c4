using System;

using Pleasant.DependencyInjection;

namespace MelveTec.Types
{
	/// <summary>
	/// Persists large blobs by id using data streams.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrOne)]
	public interface ILazyBlobPersister
	{
		void SaveStream(Guid id, System.IO.Stream data);
		/// <summary>
		/// Reads back the data stored by SaveStream under the same id.
		/// </summary>
		System.IO.Stream CreateStream(Guid identifier);
		byte[] CreateByteArray(Guid identifier);
	}
}
