/*
 * Plain data holder for a usage report: counts of users, roles, folders, credentials and
 * attachments; per-user averages; audit activity averages over thirty days; and the latest errors
 * as VMErrorLogDB items. It does no computing of its own, so whatever builds it sets each value.
 * DateOfFirstAuditEvent may be null, and SizeOfAttachedFiles is a long.
 */
using System;
using System.Collections.Generic;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMLoadReport
    {
        public int NumberOfUsers { get; set; }
        public int NumberOfRoles { get; set; }
        public int NumberOfFolders { get; set; }
        public int NumberOfCredentials { get; set; }
        public decimal AvgFolderPerUser { get; set; }
        public decimal AvgCredentialPerUser { get; set; }
        public int NumberOfAuditEvents { get; set; }
        public DateTimeOffset? DateOfFirstAuditEvent { get; set; }
        public decimal AvgCredentialAccessInLast30Days { get; set; }
        public decimal AvgCredentialFetchedInLast30Days { get; set; }
        public decimal AvgCredentialCreatedInLast30Days { get; set; }
        public decimal AvgCredentialUpdatedInLast30Days { get; set; }
        public decimal AvgCredentialDeletedInLast30Days { get; set; }
        public decimal AvgCredentialMovedInLast30Days { get; set; }
        public int NumberOfAttachedFiles { get; set; }
        public long SizeOfAttachedFiles { get; set; }
        public decimal NumberOfProxyCredentialAccesses { get; set; }
        public IList<VMErrorLogDB> LatestErrors { get; set; }
    }
}
