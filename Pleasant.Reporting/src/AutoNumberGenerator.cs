using System;
using System.Linq;
using MelveTec;
using System.Data;
using NHibernate.Exceptions;
using NHibernate;

namespace Pleasant.Reporting
{
    /// <summary>
    /// Provides atomic database access to sequentially numbered data, eg ticket numbers, account numbers, etc
    /// </summary>
    /// <remarks>Guarantees no gaps and no duplicates (but records may be lost through RDBMS failure) is no failure occurs.
    /// <para>Requires an AutoNumber table in the database to maintain the next values for generation by the Next method</para>
    /// </remarks>
    public static class AutoNumberGenerator
    {
        /// <summary>
        /// Looks at the next value in the sequence without incrementing it.
        /// </summary>
        /// <param name="sequenceName">The sequence name to use</param>
        /// <returns></returns>
        public static int Peek(string sequenceName)
        {
            // Each call opens and disposes its own repository, so the value read can already be
            // stale by the time the caller uses it.
            using (var context = new DataRepository())
            {
                //Determine the most appropriate starting value for this sequence
                IAutoNumber autoNumber = context.Linq<IAutoNumber>().SingleOrDefault(an => an.SequenceName == sequenceName);
                // A sequence with no row yet reports 1, which matches the value Next stores when
                // it creates the row.
                if (autoNumber == null)
                    return 1;
                return autoNumber.Next;
            }
        }

        /// <summary>
        /// Sets the next number in the sequence
        /// </summary>
        /// <param name="sequenceName">The sequence name to use</param>
        /// <param name="nextValue">The number to be returned by the next call to Next</param>
        public static void SetNext(string sequenceName, int nextValue)
        {
            using (var context = new DataRepository())
            {
                IAutoNumber autoNumber = context.Linq<IAutoNumber>().SingleOrDefault(an => an.SequenceName == sequenceName);
                // When no row exists, the insert below is tried first; a constraint violation
                // means another process created the row in the meantime.
                if (autoNumber == null)
                {
                    //We need to create one, but first try inserting a new record, because that will only fail if another 
                    //process has just written one
                    try
                    {
                        autoNumber = context.New<IAutoNumber>();                        
                        autoNumber.SequenceName = sequenceName;
                        autoNumber.Next = nextValue;
                        context.CreateAndFlush(autoNumber);
                        return;
                    }
                    catch (ConstraintViolationException)
                    {
                        // The row written by the other process is reloaded so that the update
                        // below overwrites its value with nextValue.
                        autoNumber = context.Linq<IAutoNumber>().SingleOrDefault(an => an.SequenceName == sequenceName);
                    }
                }

                //Update the current record
                autoNumber.Next = nextValue;
                // SetNext runs without an explicit transaction, so a concurrent Next call can
                // allocate a number after the read here and before this write.
                context.SaveAndFlush(autoNumber);                
            }
        }

        /// <summary>
        /// Allocates the next sequential number in the given numbering sequence
        /// Can throw TransactionException, GenericAdoException etc; so caller should handle retries if needed
        /// </summary>
        /// <param name="sequenceName">The name of the sequence from which to allocate the next value</param>
        /// <returns>An integer representing the next sequential number in the nominated sequence</returns>
        /// <remarks>Uses a new transaction to access the next value, and only commits that transaction once the next values have been updated on persistent storage.</remarks>    
        public static int Next(string sequenceName)
        {
            //Determine the most appropriate starting value for this sequence
            using (var context = new DataRepository())
            {
                IAutoNumber autoNumber = context.Linq<IAutoNumber>().SingleOrDefault(an => an.SequenceName == sequenceName);
                // The row is created outside the allocating transaction; a duplicate key here only
                // means the row already exists.
                if (autoNumber == null)
                {
                    //We need to create one, but first try inserting a new record, because that will only fail if another 
                    //process has just written one
                    try
                    {
                        autoNumber = context.New<IAutoNumber>();
                        autoNumber.SequenceName = sequenceName;
                        autoNumber.Next = 1;
                        context.CreateAndFlush(autoNumber);
                    }
                    catch (ConstraintViolationException)
                    {
                        //This is expected result and can be ignored - the command failure implies that the value exists in the database
                    }
                }
            }

            // A fresh repository keeps the allocation apart from the session that may have hit the
            // constraint violation above.
            using (var context = new DataRepository())
            {
                //Now obtain the next value
                using (ITransaction ts = context.BeginTransaction(IsolationLevel.Serializable))
                {
                    try
                    {
                        //Now load the record we just created/will have been created
                        IQuery query = context.Hql(HqlMode.NullParameterCSharpEquality, "from AutoNumber a where SequenceName=?", sequenceName);
                        // An upgrade lock inside the serializable transaction blocks other
                        // allocators until commit, so no two callers read the same value.
                        query.SetLockMode("a", LockMode.Upgrade);
                        IAutoNumber autoNumber = query.UniqueResult<IAutoNumber>();

                        // For example, a stored value of 7 returns 7 and leaves 8 for the next
                        // caller.
                        int retVal = autoNumber.Next;

                        //Now update it
                        autoNumber.Next++;
                        // This flush must happen before Commit, so the increment is written while
                        // the lock is still held.
                        context.UpdateAndFlush(autoNumber);                    

                        //Flush and release locks as rapidly as possible, to maximise concurrency in time critical environments
                        ts.Commit();
                    
                        //Return the allocated next number
                        return retVal;
                    }
                    catch
                    {
                        // On any failure the increment is rolled back, so the number is not
                        // consumed and no gap appears.
                        ts.Rollback();
                        throw;
                    }
                }                    
            }            
        }        
    }
}
