/*
 * Base for a model-specific factory that lazily builds a TypedSessionConfiguration and, from it,
 * one NHibernate session factory, then hands out sessions, readers, writers and stateless readers
 * and writers built by the subclass. Sessions get a context with no transaction. Each reader or
 * writer opens its own NHibernate session, begins a transaction at the requested isolation level
 * and passes a context marked true. The stateless variants do the same on a stateless session.
 * Readers are writers cast to the reader type. Disposing the factory blocks further creation and
 * disposes the session factory if it was built.
 */
using System;
using System.Data;
using System.Threading;
using NHibernate;
using SelviTia.Support;

namespace MelveTec.Typed
{
	public abstract class TypedSessionFactory<TSession, TReader, TWriter, TStatelessReader, TStatelessWriter> : IDisposable
		where TSession : IDisposable
		where TReader : IDisposable
		where TWriter : TReader, IDisposable
		where TStatelessReader : IDisposable
		where TStatelessWriter : TStatelessReader, IDisposable
	{
		/// <summary>
		/// One lock serves both lazy fields. SessionFactory takes it and then reads Configuration,
		/// which takes it again; this works because Monitor locks are reentrant.
		/// </summary>
		readonly object _initializationLock = new object();
		readonly TypedSessionFactoryServices _services;
		readonly TypedSessionFactoryConfiguration _externalConfiguration;

		TypedSessionConfiguration _internalConfiguration;
		ISessionFactory _sessionFactory;
		long _isDisposed;

		protected TypedSessionFactory(TypedSessionFactoryServices services, TypedSessionFactoryConfiguration configuration)
		{
			if (services == null)
			{
				throw new ArgumentNullException("services");
			}
			if (configuration == null)
			{
				throw new ArgumentNullException("configuration");
			}

			_services = services;
			_externalConfiguration = configuration;
		}

		protected TSession CreateSession()
		{
			ThrowIfDisposed();
			// The NHibernate session stays open with no transaction; TypedSession begins
			// transactions on it later.
			var context = new TypedSessionContext(Configuration, CreateNhSession());

			return CreateModelSession(context);
		}

		protected TReader CreateReader(IsolationLevel isolationLevel)
		{
			return (TReader)(object)CreateModelWriterImplementation(isolationLevel);
		}

		protected TReader CreateReader()
		{
			// The default read isolation comes from the database, while writers default to
			// ReadCommitted.
			return (TReader)(object)CreateModelWriterImplementation(Configuration.ReadSnapshotIsolationLevel);
		}

		protected TWriter CreateWriter(IsolationLevel isolationLevel)
		{
			return CreateModelWriterImplementation(isolationLevel);
		}

		protected TWriter CreateWriter()
		{
			return CreateModelWriterImplementation(IsolationLevel.ReadCommitted);
		}

		protected TStatelessReader CreateStatelessReader(IsolationLevel isolationLevel)
		{
			return (TStatelessReader)(object)CreateModelStatelessWriterImplementation(isolationLevel);
		}

		protected TStatelessReader CreateStatelessReader()
		{
			return (TStatelessReader)(object)CreateModelStatelessWriterImplementation(Configuration.ReadSnapshotIsolationLevel);
		}

		protected TStatelessWriter CreateStatelessWriter(IsolationLevel isolationLevel)
		{
			return CreateModelStatelessWriterImplementation(isolationLevel);
		}

		protected TStatelessWriter CreateStatelessWriter()
		{
			return CreateModelStatelessWriterImplementation(IsolationLevel.ReadCommitted);
		}

		/// <summary>
		/// Read once, when Configuration is first built.
		/// </summary>
		protected abstract ModelInformation ModelInformation { get; }

		TypedSessionConfiguration Configuration
		{
			get
			{
				lock (_initializationLock)
				{
					if (_internalConfiguration == null)
					{
						_internalConfiguration = new TypedSessionConfiguration(_services, _externalConfiguration, ModelInformation);
					}
					return _internalConfiguration;
				}
			}
		}

		ISessionFactory SessionFactory
		{
			get
			{
				lock (_initializationLock)
				{
					if (_sessionFactory == null)
					{
						_sessionFactory = Configuration.NhConfiguration.BuildSessionFactory();
					}

					return _sessionFactory;
				}
			}
		}

		protected abstract TSession CreateModelSession(TypedSessionContext context);

		ISession CreateNhSession()
		{
			var session = SessionFactory.OpenSession();
			// FlushMode.Never turns off automatic flushing, so changes reach the database only on
			// an explicit Flush.
			session.FlushMode = FlushMode.Never;

			return session;
		}

		protected abstract TWriter CreateModelWriterImplementation(TypedWriterContext context);

		TWriter CreateModelWriterImplementation(IsolationLevel isolationLevel)
		{
			ThrowIfDisposed();
			var session = CreateNhSession();
			// The transaction begins before the context is created, so the writer starts inside
			// it.
			session.BeginTransaction(isolationLevel);
			var sessionContext = new TypedSessionContext(Configuration, session);
			// Passes true here, while TypedSession passes false for writers on its shared session.
			var writerContext = new TypedWriterContext(sessionContext, true);
			return CreateModelWriterImplementation(writerContext);
		}

		IStatelessSession CreateNhStatelessSession()
		{
			var session = SessionFactory.OpenStatelessSession();

			return session;
		}

		protected abstract TStatelessWriter CreateModelStatelessWriterImplementation(TypedStatelessWriterContext context);

		TStatelessWriter CreateModelStatelessWriterImplementation(IsolationLevel isolationLevel)
		{
			ThrowIfDisposed();
			var session = CreateNhStatelessSession();
			session.BeginTransaction(isolationLevel);
			// A stateless context takes the configuration directly and has no cache or
			// invalidation.
			var context = new TypedStatelessWriterContext(Configuration, session);
			return CreateModelStatelessWriterImplementation(context);
		}

		public void Dispose()
		{
			// Atomically sets _isDisposed to 1 (true) if it is 0 (false) otherwise does nothing
			if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 0)
			{
				// Runs only on the first Dispose call; later calls do nothing.
				Dispose(true);
				GC.SuppressFinalize(this);
			}
		}

		protected virtual void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				// The field is null when no session was ever created, because the session factory
				// is built only on demand.
				if (_sessionFactory != null)
				{
					_sessionFactory.Dispose();
					_sessionFactory = null;
				}
			}
		}

		protected void ThrowIfDisposed()
		{
			if (Interlocked.Read(ref _isDisposed) == 1)
			{
				throw new ObjectDisposedException(GetType().FullName);
			}
		}
	}
}
