using System;
using BelriZo.Business.Reports.AccessFrequencyReport;

namespace BelriZo.Website.Areas.Admin.Models
{
    /// <summary>
    /// A row of the access frequency report: a user and the counts of their password accesses.
    /// </summary>
    public class VMUserAccessFrequency
    {
        /// <summary>
        /// Every value is copied one to one from the report row, and a null row throws on the first
        /// read. A new counter must be added here and as a property.
        /// </summary>
        public VMUserAccessFrequency(UserAccessFrequency row)
        {
            Id = row.Id;
            Username = row.Username;
            FullName = row.FullName;
            NumberOfPasswordAccess = row.NumberOfPasswordAccess;
            NumberOfProxyAccess = row.NumberOfProxyAccess;
            NumberOfOfflineSync = row.NumberOfOfflineSync;
            NumberOfDuplicated = row.NumberOfDuplicated;
            NumberOfPasswordFetched = row.NumberOfPasswordFetched;
            NumberOfPasswordCreated = row.NumberOfPasswordCreated;
            NumberOfPasswordDeleted = row.NumberOfPasswordDeleted;
            NumberOfPasswordUpdated = row.NumberOfPasswordUpdated;
            NumberOfPasswordMoved = row.NumberOfPasswordMoved;
            NumberOfPasswordFetchFailed = row.NumberOfPasswordFetchFailed;
        }

        public Guid Id { get; set; }
        public string Username { get; set; }
        public string FullName { get; set; }
        /// <summary>
        /// The counters are copied as read. Nothing here sums or checks them, so
        /// NumberOfPasswordAccess is not derived from the others.
        /// </summary>
        public int NumberOfPasswordAccess { get; set; }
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
