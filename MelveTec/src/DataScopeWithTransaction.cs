/*
 * A DataScope, built with true, that begins a transaction on its repository when constructed.
 * Commit commits that transaction, while Dispose rolls it back if it is still active, drops the
 * reference and then disposes the base scope. A second Dispose throws instead of being ignored.
 */
using System;
using Castle.ActiveRecord;
using NHibernate;

namespace MelveTec
{
    public class DataScopeWithTransaction : DataScope
    {
        private bool _disposed;

        private ITransaction _transaction;

        public DataScopeWithTransaction()
            : base(true)
        {
            _transaction = Repository.BeginTransaction();
        }

        public void Commit()
        {
            _transaction.Commit();
        }

        public override void Dispose()
        {
            if (_disposed)
            {
                throw new Exception("Trying to dispose of an already disposed DataScopeWithTransaction.");
            }

            _disposed = true;

            if (_transaction != null && _transaction.IsActive)
            {
                _transaction.Rollback();
            }

            _transaction = null;

            base.Dispose();
        }
    }
}
