using System;
using System.Data;
using MelveTec.Typed;
using Pleasant.DependencyInjection;

namespace MelveTec
{
	/// <summary>Provides access to the BaseModel session factory, sessions and readers.</summary>
	[Injectable(InjectableCardinality.ZeroOrOne)]
	public interface IBaseModelSessionFactory : IDisposable
	{
		IBaseModelSession CreateSession();
		IBaseModelReader CreateReader();
		/// <summary>
		/// The overloads without a level leave the isolation level to the implementation.
		/// </summary>
		IBaseModelReader CreateReader(IsolationLevel isolationLevel);
		IBaseModelWriter CreateWriter();
		IBaseModelWriter CreateWriter(IsolationLevel isolationLevel);
		IBaseModelStatelessReader CreateStatelessReader();
		IBaseModelStatelessReader CreateStatelessReader(IsolationLevel isolationLevel);
		IBaseModelStatelessWriter CreateStatelessWriter();
		IBaseModelStatelessWriter CreateStatelessWriter(IsolationLevel isolationLevel);
	}

	/// <summary>Provides session level access to BaseModel readers and writers.</summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IBaseModelSession : IDisposable
	{
		IBaseModelReader CreateReader();
		IBaseModelReader CreateReader(IsolationLevel isolationLevel);
		IBaseModelWriter CreateWriter();
		IBaseModelWriter CreateWriter(IsolationLevel isolationLevel);
	}

	/// <summary>
	/// Readers and writers allow many registrations. The factory allows at most one.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IBaseModelReader : IReader
	{
	}

	/// <summary>
	/// A writer is also a reader, so it can be passed to code that only reads.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IBaseModelWriter : IBaseModelReader, IWriter
	{
	}

	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IBaseModelStatelessReader : IReader
	{
	}

	/// <summary>
	/// Stateless writers build on IWriterBase rather than IWriter, unlike IBaseModelWriter.
	/// </summary>
	[Injectable(InjectableCardinality.ZeroOrMany)]
	public interface IBaseModelStatelessWriter : IBaseModelStatelessReader, IWriterBase
	{
	}
}
