using System;
using System.Data;
using Pleasant.DependencyInjection;

namespace Pleasant.Templating
{
	/// <summary>
	/// This interface allows for accessing readers and writers for current model from a single session.
	/// </summary>
	[Injectable(InjectableCardinality.Default)]
	public interface ITemplatingModelSession : System.IDisposable
	{
		/// <summary>
		/// Readers and writers created here share this one session.
		/// </summary>
		ITemplatingModelReader CreateReader();
		/// <summary>
		/// The overloads with a level run their work at the given isolation level.
		/// </summary>
		ITemplatingModelReader CreateReader(IsolationLevel isolationLevel);
		ITemplatingModelWriter CreateWriter();
		ITemplatingModelWriter CreateWriter(IsolationLevel isolationLevel);
	}
}
