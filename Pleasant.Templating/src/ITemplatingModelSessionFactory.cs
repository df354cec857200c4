using System.Data;
using Pleasant.DependencyInjection;

namespace Pleasant.Templating
{
	/// <summary>
	/// This interface allows the creation of new model sessions as well as readers and writers for current model that operate on a newly created session.
	/// </summary>
	[Injectable(InjectableCardinality.Singleton)]
	public interface ITemplatingModelSessionFactory : System.IDisposable
	{
		/// <summary>
		/// Each call opens a new session from which several readers and writers can share state.
		/// </summary>
		ITemplatingModelSession CreateSession();

		/// <summary>
		/// Each reader or writer created directly from the factory works on a session of its own.
		/// </summary>
		ITemplatingModelReader CreateReader();
		ITemplatingModelReader CreateReader(IsolationLevel isolationLevel);
		ITemplatingModelWriter CreateWriter();
		ITemplatingModelWriter CreateWriter(IsolationLevel isolationLevel);
		
		/// <summary>
		/// Stateless readers and writers are created only by the factory, never by a session.
		/// </summary>
		ITemplatingModelStatelessReader CreateStatelessReader();
		ITemplatingModelStatelessReader CreateStatelessReader(IsolationLevel isolationLevel);
		ITemplatingModelStatelessWriter CreateStatelessWriter();
		ITemplatingModelStatelessWriter CreateStatelessWriter(IsolationLevel isolationLevel);
	}
}
