/*
 * Holds load statistics for the system: counts of users, roles, folders and credentials, per-user
 * averages, credential activity averages over the last thirty days, attachment totals and the
 * latest errors. It contains no logic, and whatever builds it sets each value.
 */
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Reports.LoadReport
{
    public class LoadReportInfo
    {
        public int NumberOfUsers { get; set; }
        public int NumberOfRoles { get; set; }
        public int NumberOfFolders { get; set; }
        public int NumberOfCredentials { get; set; }
        public decimal AvgFolderPerUser { get; set; }
        public decimal AvgCredentialPerUser { get; set; }
        public int NumberOfAuditEvents { get; set; }
        /// <summary>
        /// Nullable, so the report can carry no date for the first audit event.
        /// </summary>
        public DateTimeOffset? DateOfFirstAuditEvent { get; set; }
        public decimal AvgCredentialAccessInLast30Days { get; set; }
        public decimal AvgCredentialFetchedInLast30Days { get; set; }
        public decimal AvgCredentialCreatedInLast30Days { get; set; }
        public decimal AvgCredentialUpdatedInLast30Days { get; set; }
        public decimal AvgCredentialDeletedInLast30Days { get; set; }
        public decimal AvgCredentialMovedInLast30Days { get; set; }
        public int NumberOfAttachedFiles { get; set; }
        /// <summary>
        /// Declared as long rather than int, so a total larger than the int range can still be
        /// held.
        /// </summary>
        public long SizeOfAttachedFiles { get; set; }
        public decimal NumberOfProxyCredentialAccesses { get; set; }
        /// <summary>
        /// Each entry is an ErrorLogDB copied from a stored error record.
        /// </summary>
        public IList<ErrorLogDB> LatestErrors { get; set; }
    }
}
