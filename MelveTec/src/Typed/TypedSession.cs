/*
 * Base for a session that opens readers and writers on one shared NHibernate session held in a
 * TypedSessionContext, one transaction at a time. Each reader or writer begins a transaction on
 * that session and is built by the subclass from a TypedWriterContext. Readers are writers cast to
 * the reader type, which TWriter : TReader permits. Disposing the session disposes the context,
 * and with it the NHibernate session, once.
 */
using System;
using System.Data;
using System.Threading;

namespace MelveTec.Typed
{
	public abstract class TypedSession<TReader, TWriter> : IDisposable
		where TReader : IDisposable
		where TWriter : TReader, IDisposable
	{
		readonly TypedSessionContext _context;

		/// <summary>
		/// 0 while usable, 1 after Dispose; it is a long so Interlocked can read and swap it.
		/// </summary>
		long _isDisposed;

		protected TypedSession(TypedSessionContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}

			_context = context;
		}

		protected abstract TWriter CreateModelWriterImplementation(TypedWriterContext context);

		protected TReader CreateReader(IsolationLevel isolationLevel)
		{
			return (TReader)(object)CreateModelWriterImplementation(isolationLevel);
		}

		protected TReader CreateReader()
		{
			// The default read isolation comes from the database through the configuration, which
			// opens a short-lived Database on each call.
			return (TReader)(object)CreateModelWriterImplementation(_context.Configuration.ReadSnapshotIsolationLevel);
		}

		protected TWriter CreateWriter(IsolationLevel isolationLevel)
		{
			return CreateModelWriterImplementation(isolationLevel);
		}

		protected TWriter CreateWriter()
		{
			return CreateModelWriterImplementation(IsolationLevel.ReadCommitted);
		}

		TWriter CreateModelWriterImplementation(IsolationLevel isolationLevel)
		{
			ThrowIfDisposed();
			// A second reader or writer opened while the first one's transaction is still active
			// fails here, rather than nesting transactions on the shared session.
			ThrowIfActiveTransaction();
			_context.ThrowIfSessionInvalid();

			_context.Session.BeginTransaction(isolationLevel);
			// Passes false here, while the factory passes true for writers that have a session of
			// their own.
			var writerContext = new TypedWriterContext(_context, false);
			return CreateModelWriterImplementation(writerContext);
		}

		void ThrowIfActiveTransaction()
		{
			if (_context.Session.Transaction != null && _context.Session.Transaction.IsActive)
			{
				throw new InvalidOperationException("Only one transaction may be active in each database session.");
			}
		}

		public void Dispose()
		{
			// Atomically sets _isDisposed to 1 (true) if it is 0 (false) otherwise does nothing
			if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
			{
				_context.Dispose();
			}
		}

		void ThrowIfDisposed()
		{
			if (Interlocked.Read(ref _isDisposed) == 1)
			{
				throw new ObjectDisposedException(GetType().FullName);
			}
		}
	}
}
