/*
 * Runs caller-supplied work inside an ActiveRecord TransactionScope created with
 * OnDispose.Rollback, and votes commit only after the work returns. If the work throws, VoteCommit
 * is skipped, and disposing the scope rolls the transaction back. The three overloads cover work
 * with no result, work that returns a value, and work that receives the scope itself.
 */
using System;
using Castle.ActiveRecord;

namespace MelveTec
{
    public class AutomaticScope
    {
        public delegate void AutomaticScopeDelegateWithTrans(TransactionScope trans);

        public static void DoInTransaction(Action work)
        {
            using (var trans = new TransactionScope(OnDispose.Rollback))
            {
                work();
                trans.VoteCommit();
            }
        }

        public static T DoInTransaction<T>(Func<T> work)
        {
            using (var trans = new TransactionScope(OnDispose.Rollback))
            {
                T returnValue = work();

                trans.VoteCommit();

                return returnValue;
            }
        }

        public static void DoInTransaction(AutomaticScopeDelegateWithTrans work)
        {
            using (var trans = new TransactionScope(OnDispose.Rollback))
            {
                work(trans);

                try
                {
                    trans.VoteCommit();
                }
                catch (TransactionException)
                {
                    // The work voted rollback itself; the scope rolls back on dispose.
                }
            }
        }
    }
}
