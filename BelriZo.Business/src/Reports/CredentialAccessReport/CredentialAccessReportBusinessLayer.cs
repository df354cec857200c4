/*
 * Backs the credential access report in two ways. One path walks the credential tree a level at a
 * time. The other lists password-fetch and offline-sync audit events for one credential within a
 * date window. Each public method runs its private counterpart through the shared wrapper with the
 * flag true. Each private method opens its own data scope, so no repository state outlives a call.
 * The current user from the passed context decides which groups and credentials are listed and
 * whether the report may be produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.CredentialAccessReport
{
     public class CredentialAccessReportBusinessLayer : 
        ICredentialAccessReportBusinessLayer
    {
        private readonly BusinessWrapper _businessWrapper; 
        
        public CredentialAccessReportBusinessLayer()
        {
            _businessWrapper = new BusinessWrapper();
        }

        public IList<CredentialAccessLevel> ReadNextCredentialAccessLevel(BelriZoDataContext context, Guid? credentialGroupId)
        {
            return _businessWrapper.DoBusinessWork(() =>
                DoReadNextCredentialAccessLevel(context, credentialGroupId), true);
        }

        
        private IList<CredentialAccessLevel> DoReadNextCredentialAccessLevel(BelriZoDataContext context, Guid? credentialGroupId)
        {
            using (var scope = new MelveTec.DataScope())
            {
                // A null group id asks for the top of the tree: only the group without a parent is
                // returned, and Single throws unless exactly one such group exists. No access
                // filter applies to it.
                if (credentialGroupId == null)
                {
                    var root = scope.Repository.Linq<ICredentialGroup>().Single(cg => cg.Parent == null);

                    return new List<CredentialAccessLevel>
                        {
                            new CredentialAccessLevel
                            {
                                Id = root.Id, 
                                Name = root.Name,
                                HasChildren = root.Children.Any()
                            }
                        };
                }

                // Child groups are filtered by the user's access rows. HasChildren counts both
                // sub-groups and credentials, so a group holding only credentials can still be
                // expanded.
                var groups =
                    from cg in scope.Repository.Linq<ICredentialObject>().Where(cg => (cg as ICredentialGroup).Parent.Id == credentialGroupId)
                        .Where(CredentialObjectExpressions.IsCredentialObjectAccessibleByUser(context.CurrentUser, scope.Repository.Linq<IAccessRow>()))
                    select new CredentialAccessLevel
                               {
                                   Id = cg.Id, 
                                   Name = cg.Name,
                                   HasChildren = (cg as ICredentialGroup).Children.Any() || (cg as ICredentialGroup).Credentials.Any()
                               };

                // Groups come first in the result, and the credentials of this group are appended
                // after them sorted by name.
                var list = groups.ToList();

                var creds = scope.Repository.Single<ICredentialGroup>(credentialGroupId.Value);
                var user = context.CurrentUser;
                var permissions = creds.UserAccess(user);
                
                List<CredentialAccessLevel> credentialList;
                // With entry-name rights on the group, every credential in it is listed. Otherwise
                // only credentials where the user holds that right on the credential itself are
                // kept. Credential entries leave HasChildren null.
                if (permissions.ViewEntryNames)
                {
                    credentialList =
                        creds.Credentials.OrderBy(m => m.Name).Select(
                            m => new CredentialAccessLevel {Id = m.Id, Name = m.Name}).ToList();
                }
                else
                {
                    var credsList =
                        creds.Credentials.AsQueryable().Where(
                            AccessLevelExpressions.HasAccessLevelSpecificallyOnObject<ICredential>(user,
                                                                                                   x => x.ViewEntryNames))
                             .OrderBy(m => m.Name);

                    credentialList =
                        credsList.Select(m => new CredentialAccessLevel {Id = m.Id, Name = m.Name}).ToList();
                }

                list.AddRange(credentialList);

                return list;
            }
        }

        /// <summary>
        /// The start value is used only when the duration maps to zero months, and the end value
        /// only for CustomStartAndEnd.
        /// </summary>
        public IList<CredentialAccessReportInfo> GenerateReport(BelriZoDataContext context, Guid credentialId,
                                                           CredentialAccessDuration duration, DateTimeOffset start,
                                                           DateTimeOffset end)
        {
            return _businessWrapper.DoBusinessWork(() =>
                DoGenerateReport(context, credentialId, duration, start, end), true);
        }


        /// <summary>
        /// Maps each preset to a month count. Every other value, the custom ones included, yields
        /// 0, which tells DoGenerateReport to use the caller's start date instead.
        /// </summary>
        private static int DurationToMonths(CredentialAccessDuration duration)
        {
            switch (duration)
            {
                case CredentialAccessDuration.LastMonth:
                    return 1;
                case CredentialAccessDuration.Last3Months:
                    return 3;
                case CredentialAccessDuration.Last6Months:
                    return 6;
                case CredentialAccessDuration.Last12Months:
                    return 12;
            }

            return 0;
        }

        /// <summary>
        /// Drops the time of day but keeps the offset, e.g. 14:30 on the 5th at +02:00 becomes
        /// 00:00 on the 5th at +02:00.
        /// </summary>
        private static DateTimeOffset RoundToDay(DateTimeOffset d)
        {
            return new DateTimeOffset(d.Year, d.Month, d.Day, 0, 0, 0, d.Offset);
        }


        private IList<CredentialAccessReportInfo> DoGenerateReport(BelriZoDataContext context, Guid credentialId,
                                                          CredentialAccessDuration duration, DateTimeOffset start, DateTimeOffset end)
        {
            using (var scope = new MelveTec.DataScope())
            {
                var user = context.CurrentUser;
                var credential = scope.Repository.Single<ICredential>(credentialId);

                var permissions = credential.UserAccess(user);

                // The whole report is refused, rather than filtered, when the user cannot view
                // entry names on this credential.
                if (!permissions.ViewEntryNames)
                {
                    throw new BLFaultExceptionAccessDenied("Access denied. \"" + user.UserName +
                                                           "\" does not have permission to view the name and/or password of this credential.");
                }

                var months = DurationToMonths(duration);
                var now = RoundToDay(DateTimeOffset.Now);

                // For presets the window opens at local midnight that many months back, e.g.
                // Last3Months run on 20 May starts at 00:00 on 20 February. A custom start is used
                // as given, without rounding.
                var startDate = months == 0 ? start : now.AddMonths(-months);

                // The end bound is the next midnight, so the whole end day is included: an end of
                // 10 June 15:00 gives a bound of 11 June 00:00.
                var endDate = RoundToDay(end).AddDays(1);

                // Each of the two event types must exist exactly once. Their names are read here
                // so every row can be labelled without a further lookup.
                var fetchEvent = scope.Repository.Linq<IAssignedAuditEventType>()
                    .Single(m => m.Identifier == AuditEventBase.PasswordFetchedIdentifier);

                var syncEvent = scope.Repository.Linq<IAssignedAuditEventType>()
                    .Single(m => m.Identifier == AuditEventBase.OfflineSyncIdentifier);

                var fetchName = fetchEvent.Name;

                var syncName = syncEvent.Name;

                // Keeps only fetch and sync events on this credential from the start date on.
                // There is no upper bound unless the duration is CustomStartAndEnd.
                var accesses = scope.Repository.Linq<IAuditEvent>()
                                    .Where(m => m.CredentialObjectId == credentialId
                                                && m.RecordCreatedAt >= startDate
                                                && (m.AssignedEventType == fetchEvent || m.AssignedEventType == syncEvent));

                if (duration == CredentialAccessDuration.CustomStartAndEnd)
                {
                    accesses = accesses.Where(m => m.RecordCreatedAt < endDate);
                }
                
                // Newest events come first.
                accesses = accesses.OrderByDescending(m => m.RecordCreatedAt);

                // Any event whose type is not the fetch type gets the sync name, which holds
                // because only those two types pass the filter.
                var accessList = accesses.Select(m => new CredentialAccessReportInfo
                                                          {
                                                              Id = m.Id,
                                                              Date = m.RecordCreatedAt,
                                                              Username = m.Session.Username,
                                                              Event = m.AssignedEventType.Id == fetchEvent.Id ? fetchName : syncName,
                                                              Status = m.Status
                                                          }).ToList();
                
                return accessList;

            }
        }
    }
}
