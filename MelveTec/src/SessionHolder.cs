/*
 * Shares one NHibernate session among nested users by reference counting. AcquireSession opens the
 * session on first use and increments the count. ReleaseSession decrements it, and at zero
 * disposes the session and marks the holder as finished for good. Session and IsSessionInvalidated
 * may be used only while the count is above zero. Each holder therefore serves a single
 * acquire-and-release lifetime and cannot be reused once released.
 */
using System;
using NHibernate;

namespace MelveTec
{
    class SessionHolder
    {
        private readonly ISessionFactory _sessionFactory;
        private ISession _Session;
        /// <summary>
        /// Only stored and returned here, with no effect on the session itself.
        /// </summary>
        private bool _IsSessionInvalidated;
        private int _ReferenceCount;
        private bool _Disposed;

        public SessionHolder(ISessionFactory sessionFactory)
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
                _Session = _sessionFactory.OpenSession();
                // With FlushMode.Never, NHibernate writes changes only on an explicit flush.
                _Session.FlushMode = FlushMode.Never;
            }

            _ReferenceCount++;
        }

        public void ReleaseSession()
        {
            ActiveCheck();

            _ReferenceCount--;

            // A release that brings the count to zero ends this holder. Any later AcquireSession
            // throws, and a further ReleaseSession fails in ActiveCheck instead of making the
            // count negative.
            if (_ReferenceCount == 0)
            {
                _Disposed = true;
                _Session.Dispose();
                _Session = null;
            }
        }

        #region Session Facade

        public ISession Session
        {
            get
            {
                ActiveCheck();
                return _Session;
            }
        }

        public bool IsSessionInvalidated
        {
            get
            {
                ActiveCheck();
                return _IsSessionInvalidated;
            }
            set
            {
                ActiveCheck();
                _IsSessionInvalidated = value;
            }
        }

        #endregion

        private void ActiveCheck()
        {
            // The count is checked first, so once the holder is released its members report the
            // "must acquire" error.
            if (_ReferenceCount == 0)
                throw new Exception("You must acquire the session before using it.");

            if (_Disposed)
                throw new Exception("You cannot use a disposed session.");
        }
    }
}
