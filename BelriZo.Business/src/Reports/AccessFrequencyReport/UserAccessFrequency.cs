/*
 * Holds one user's counts from the access frequency report, with one settable integer per tracked
 * event kind and a derived total.
 */
using System;

namespace BelriZo.Business.Reports.AccessFrequencyReport
{
    public class UserAccessFrequency
    {
        public Guid Id { get; set; }
        public string Username { get; set; }
        public string FullName { get; set; }

        /// <summary>
        /// Computed on every read as the sum of all nine counters, proxy access included. For
        /// example, 2 proxy accesses and 5 fetches with the rest zero give 7. It has no setter and
        /// nothing is stored.
        /// </summary>
        public int NumberOfPasswordAccess
        {
            get
            {
                return NumberOfProxyAccess + NumberOfOfflineSync + NumberOfDuplicated + NumberOfPasswordFetched +
                    NumberOfPasswordCreated + NumberOfPasswordDeleted + NumberOfPasswordUpdated + NumberOfPasswordMoved +
                    NumberOfPasswordFetchFailed;
            }
        }

        public int NumberOfProxyAccess { get; set; }
        public int NumberOfOfflineSync { get; set; }
        public int NumberOfDuplicated { get; set; }
        public int NumberOfPasswordFetched { get; set; }
        public int NumberOfPasswordCreated { get; set; }
        public int NumberOfPasswordDeleted { get; set; }
        public int NumberOfPasswordUpdated { get; set; }
        public int NumberOfPasswordMoved { get; set; }
        public int NumberOfPasswordFetchFailed { get; set; }
    }
}
