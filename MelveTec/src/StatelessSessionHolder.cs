/*
 * Reference-counts one stateless session shared by several repositories. The first acquire opens
 * it, and the release that brings the count back to zero disposes it for good, after which
 * acquiring throws.
 */
using System;
using NHibernate;

namespace MelveTec
{
	class StatelessSessionHolder
	{
		private readonly ISessionFactory _sessionFactory;
		private IStatelessSession _Session;
		private int _ReferenceCount;
		private bool _Disposed;

		public StatelessSessionHolder(ISessionFactory sessionFactory)
		{
			_sessionFactory = sessionFactory;
		}

		public void AcquireSession()
		{
			if (_Disposed)
			{
				throw new Exception("Cannot acquire a session from a holder that has already disposed of its session.");
			}
			if (_Session == null)
			{
				_Session = _sessionFactory.OpenStatelessSession();
			}
			_ReferenceCount++;
		}

		public void ReleaseSession()
		{
			ActiveCheck();
			_ReferenceCount--;
			if (_ReferenceCount == 0)
			{
				_Disposed = true;
				_Session.Dispose();
				_Session = null;
			}
		}

		public IStatelessSession Session
		{
			get
			{
				ActiveCheck();
				return _Session;
			}
		}

		private void ActiveCheck()
		{
			// A count of zero means the session was never acquired or was fully released; either
			// way, using it or releasing it again throws here.
			if (_ReferenceCount == 0)
			{
				throw new Exception("You must acquire the session before using it.");
			}
			if (_Disposed)
			{
				throw new Exception("You cannot use a disposed session.");
			}
		}
	}
}
