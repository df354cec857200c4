/*
 * Supplies the figures for a system load report: counts of users, roles, folders, credentials,
 * audit events, attachments and errors, plus averages of visibility and credential access. Each
 * method opens its own DataScope and finishes all querying and materializing before that scope is
 * disposed. Credential access figures use the private IsLogCredentialAudit filter, which counts an
 * event only when its type's category list includes entry events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Business.Reports.LoadReport
{

    public class LoadReportBusinessLayer:ILoadReportBusinessLayer
    {
        private BusinessWrapper _businessWrapper;

        public LoadReportBusinessLayer()
        {
            _businessWrapper = new BusinessWrapper();
        }

        public int GetUsersCount(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                    return scope.Repository.List<IUser>().Count();
            }
        }

        public int GetRolesCount(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.List<IRole>().Count();
            }
        }

        public int GetFoldersCount(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.List<ICredentialGroup>().Count();
            }
        }


        public int GetCredentialsCount(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.List<ICredential>().Count();
            }
        }

        /// <summary>
        /// Average folders visible per user: the sum of each user's visible folder count, divided
        /// by the number of users.
        /// </summary>
        public decimal GetAverageNumberOfFoldersPerUser(BelriZoDataContext dataContext)
        {
            decimal sum, average;
            using (var scope = new DataScope())
            {
                var users = scope.Repository.List<IUser>();
                // For each user, runs a folder query filtered by IsFolderVisible for that user and
                // adds up the counts; for example, two users seeing 3 and 5 folders give a sum of
                // 8.
                sum = users.Sum(u => scope.Repository.Linq<ICredentialGroup>().Where(CredentialObjectExpressions.IsFolderVisible(u)).Count());
                // Despite its name, average holds the user count, which is queried again here; in
                // the example, 8 divided by 2 users returns 4.
                average = scope.Repository.List<IUser>().Count();
                return sum / average;
            }
        }
        public decimal GetAverageNumberOfCredentialsPerUser(BelriZoDataContext dataContext)
        {
            decimal sum, average;
            using (var scope = new DataScope())
            {
                var users = scope.Repository.List<IUser>();
                // Same pattern as the folder average, using IsCredentialVisible for each user over
                // all credentials.
                sum = users.Sum(u => scope.Repository.Linq<ICredential>().Where(CredentialObjectExpressions.IsCredentialVisible(u)).Count());
                average = scope.Repository.List<IUser>().Count();
                return sum / average;
            }
        }

        public int GetNumberOfAuditEvents(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.List<IAuditEvent>().Count();
            }
        }

        public DateTimeOffset? GetDateOfFirstAuditEvent(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                // Oldest event first; the null-conditional turns an empty event table into a null
                // result instead of an exception.
                return scope.Repository.Linq<IAuditEvent>().OrderBy(x => x.RecordCreatedAt).FirstOrDefault()?.RecordCreatedAt;
            }
        }

        /// <summary>
        /// Average accesses per day over the last numOfDays days; the window is shortened when the
        /// earliest entry event is more recent than the window start.
        /// </summary>
        public decimal GetAverageCredentialAccessPerDay(BelriZoDataContext dataContext, int numOfDays, Guid? credentialAccessTypeIdentifier)
        {
            if (numOfDays <= 0)
            {
                throw new BLFaultExceptionInvalidArgument("numOfDays should be 1 or greater than 1.");
            }

            using (var scope = new DataScope())
            {
                // IsLogCredentialAudit is passed as a method rather than an expression, so this
                // Where and FirstOrDefault run in memory over the ordered events.
                var firstEvent = scope.Repository.Linq<IAuditEvent>().OrderBy(x => x.RecordCreatedAt).Where(IsLogCredentialAudit).FirstOrDefault();
                if (firstEvent == null)
                    return 0;
                DateTimeOffset? recordCreatedAt = firstEvent.RecordCreatedAt;
                var timeRef = DateTimeOffset.Now.AddDays(-numOfDays);
                int numOfAccess;

                if (credentialAccessTypeIdentifier.HasValue)
                {
                    // When an event type identifier is given, every event of that type in the
                    // window is counted, whether or not it is an entry event.
                    numOfAccess = scope.Repository.Linq<IAuditEvent>().Count(log =>
                        log.RecordCreatedAt > timeRef &&
                        log.AssignedEventType.Identifier == credentialAccessTypeIdentifier);
                }
                else
                {
                    numOfAccess = scope.Repository.Linq<IAuditEvent>().Where(IsLogCredentialAudit).Count(log=>log.RecordCreatedAt > timeRef);
                }

                // Example: numOfDays 30, earliest entry event 10.5 days ago, 40 accesses; the
                // divisor becomes the whole days 10, giving 4 instead of 40/30.
                if (recordCreatedAt != null && recordCreatedAt.Value > timeRef)
                {
                    numOfDays = DateTimeOffset.Now.Subtract(recordCreatedAt.Value).Days;
                    // An earliest event less than a day old would give 0 whole days, so the
                    // divisor is raised to 1.
                    if (numOfDays < 1) numOfDays = 1;
                }
                return (decimal)numOfAccess / numOfDays;

            }
        }

        public int GetNumberOfProxyCredentialEvents(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                // Counts audit events whose type category list contains "SSO Events".
                return scope.Repository.List<IAuditEvent>().Count(log=>log.AssignedEventType.CategoryList.Contains("SSO Events"));
            }

        }

        public int GetNumberOfAttachedFiles(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.List<IFileAttachmentData>().Count;
            }
        }

        public long GetSizeOfAttachedFiles(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                // Each file length is widened to long before summing, so totals above int.MaxValue
                // bytes do not overflow.
                long size = scope.Repository.List<IFileAttachmentData>().Sum(x=>(long)x.FileData.Length);
                return size;
            }
        }

        public IList<IErrorLog> GetLastNError(int numberOfErrors)
        {
            using (var scope = new DataScope())
            {
                // Newest errors first, limited to numberOfErrors; ToList runs before the scope
                // closes.
                var errorLogs = scope.Repository.Linq<IErrorLog>()
                    .OrderByDescending(x => x.RecordCreatedAt)
                    .Take(numberOfErrors);
                return errorLogs.ToList();
            }
        }

        private bool IsLogCredentialAudit(IAuditEvent log)
        {
            // The null and empty checks come first, so events lacking a type or categories return
            // false instead of throwing.
            if (log.AssignedEventType == null) return false;
            if (log.AssignedEventType.CategoryList == null || log.AssignedEventType.CategoryList.Length <= 0) return false;
            return log.AssignedEventType.CategoryList.Contains("Entry Events");
        }
    }
}
