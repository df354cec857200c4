using System;

namespace MelveTec.AutoNumbering {
	/// <summary>
	/// This class holds extension methods on the data repository for creating model writers.
	/// </summary>
	///
	public static class DataRepostoryExtensions {
		/// <summary>
		/// Create a writer for common data access to a loaded store.
		/// </summary>
		/// <param name="repo">The repository</param>
		/// <exception cref="System.ArgumentNullException">
		/// <paramref name="repo"/> is <c>null</c>.
		/// </exception>
		/// <remarks>
		/// <para>
		/// This method has been deprecated.
		/// </para>
		/// </remarks>
		///
		[Obsolete( "Inject the typed repository factory directly." )]
		public static IAutoNumberModelWriter CreateAutoNumberModelWriter( this DataRepository repo ) {
			// Checked here as well as in the wrapper constructor so the exception comes from the
			// public entry point; only a thin adapter is created, no session or transaction.
			if ( repo == null ) throw new ArgumentNullException( "repo" );
			return new DataRepositoryAutoNumberModelWriter( repo );
		}
	}
}
