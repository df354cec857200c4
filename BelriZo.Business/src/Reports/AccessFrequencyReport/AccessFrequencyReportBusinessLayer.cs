/*
 * Builds a per-user report of how often audit events touched credentials within an optional time
 * window. For every user in the repository, audit events are selected when their session username
 * matches the user's directory-qualified name and their creation time falls in the window. Those
 * events are counted twice: once for the SSO category, and once grouped by event type identifier
 * for the Entry category. The grouped counts are then mapped onto fixed UserAccessFrequency
 * fields, with missing types reading as zero. All queries run inside one DataScope, and ToList
 * materializes the results before that scope is disposed.
 */
using MelveTec;
using BelriZo.Business.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelriZo.Business.Reports.AccessFrequencyReport
{
    public class AccessFrequencyReportBusinessLayer : IAccessFrequencyReportBusinessLayer
    {
        public IList<UserAccessFrequency> GetUsersAccessFrequency(BelriZoDataContext dataContext, DateTimeOffset? timeStart, DateTimeOffset? timeEnd)
        {
            // A missing start falls back to 1900-01-01, converted from DateTime so its offset is
            // the local zone's. A missing end falls back to DateTimeOffset.MaxValue. Both bounds
            // are compared inclusively.
            DateTimeOffset timeS = timeStart.HasValue ? timeStart.Value : new DateTime(1900, 1, 1);
            DateTimeOffset timeE = timeEnd.HasValue ? timeEnd.Value : DateTimeOffset.MaxValue;

            using (var scope = new DataScope())
            {
                var allUsers = scope.Repository.List<IUser>();

                // This projection is lazy: each user's two queries run only when the final Select
                // is enumerated by ToList, which must stay inside the using block.
                var res = allUsers.Select(user =>
                {
                    //for each user, get all their logs,
                    IEnumerable<IAuditEvent> result = scope.Repository.Linq<IAuditEvent>()
                            .Where(log =>
                                log.Session.Username == user.DirectoryQualifiedName()
                                && log.RecordCreatedAt >= timeS
                                && log.RecordCreatedAt <= timeE
                            );
                    // The static type is IEnumerable, so this category test runs in memory over
                    // every event of the user in the window.
                    var proxyCount = result.Where(IsLogProxyCredentialAudit).Count();

                    // The same user and time filter is issued a second time. AsEnumerable moves
                    // the Entry-category test and the grouping into memory. That filter drops
                    // events with no assigned type, so grouping on AssignedEventType.Identifier
                    // cannot hit a null type. Example: two events of one type and one of another
                    // give a dictionary with counts 2 and 1.
                    return new
                    {
                        Id = user.Id,
                        Username = user.DirectoryQualifiedName(),
                        FullName = user.DisplayName,
                        NumberOfProxyAccess = proxyCount,

                        AllCredentialEventCounts = scope.Repository.Linq<IAuditEvent>()
                            .Where(log =>
                                log.Session.Username == user.DirectoryQualifiedName()
                                && log.RecordCreatedAt >= timeS
                                && log.RecordCreatedAt <= timeE
                            ).AsEnumerable().Where(IsLogCredentialAudit)
                            .GroupBy(log => log.AssignedEventType.Identifier)
                            .ToDictionary(g => g.Key, g => g.Count())
                    };
                });

                // Each identifier absent from the dictionary maps to zero. An Entry-category event
                // whose type is none of the eight listed identifiers lands in no field. An event
                // whose categories include both names counts in NumberOfProxyAccess and in its
                // type's field.
                return res.Select(newType =>
                {
                    return new UserAccessFrequency()
                    {
                        Id = newType.Id,
                        Username = newType.Username,
                        FullName = newType.FullName,
                        NumberOfProxyAccess = newType.NumberOfProxyAccess,
                        NumberOfOfflineSync = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.OfflineSyncIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.OfflineSyncIdentifier] : 0,
                        NumberOfDuplicated = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.CredentialDuplicatedIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.CredentialDuplicatedIdentifier] : 0,
                        NumberOfPasswordFetched = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.PasswordFetchedIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.PasswordFetchedIdentifier] : 0,
                        NumberOfPasswordCreated = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.CredentialCreatedIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.CredentialCreatedIdentifier] : 0,
                        NumberOfPasswordDeleted = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.CredentialDeletedIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.CredentialDeletedIdentifier] : 0,
                        NumberOfPasswordUpdated = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.CredentialUpdatedIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.CredentialUpdatedIdentifier] : 0,
                        NumberOfPasswordMoved = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.CredentialMovedIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.CredentialMovedIdentifier] : 0,
                        NumberOfPasswordFetchFailed = newType.AllCredentialEventCounts.ContainsKey(AuditEventBase.PasswordFetchFailedIdentifier) ? newType.AllCredentialEventCounts[AuditEventBase.PasswordFetchFailedIdentifier] : 0,
                    };
                }).ToList();
            }
        }

        /// <summary>
        /// Returns true only when the event has a type with a non-empty category list containing
        /// the exact string "Entry Events". A null type or a null or empty list yields false
        /// instead of throwing.
        /// </summary>
        private static bool IsLogCredentialAudit(IAuditEvent log)
        {
            if (log.AssignedEventType == null)
                return false;

            if (log.AssignedEventType.CategoryList == null || log.AssignedEventType.CategoryList.Length <= 0)
                return false;

            return log.AssignedEventType.CategoryList.Contains("Entry Events");
        }

        /// <summary>
        /// Applies the same guards as IsLogCredentialAudit, but matches the exact category string
        /// "SSO Events".
        /// </summary>
        private static bool IsLogProxyCredentialAudit(IAuditEvent log)
        {
            if (log.AssignedEventType == null)
                return false;

            if (log.AssignedEventType.CategoryList == null || log.AssignedEventType.CategoryList.Length <= 0)
                return false;

            return log.AssignedEventType.CategoryList.Contains("SSO Events");
        }
    }
}
