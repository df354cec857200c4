/*
 * Exception type whose static check opens a DataScope and throws itself when that scope's current
 * repository reports an active transaction.
 */
using Pleasant;

namespace MelveTec
{
    public class UnexpectedTransactionException : TransactionStateException
    {
        public static void AssertNoActiveTransaction()
        {
            using(DataScope scope = new DataScope())
            {
                if(DataScope.CurrentRepository.TransactionIsActive)
                    throw new UnexpectedTransactionException();
            }
        }
    }
}
