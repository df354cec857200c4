/*
 * Builds password reports from credential records and the audit log, each limited to credentials
 * whose password the current user may see. Every public method opens its own DataScope, queries
 * through its repository and returns a list of report rows. The age report and the access report
 * both work out when a password last changed by taking the newest matching audit event per
 * credential, then attach a display path from CredentialObjectPathHelper.GetFullPaths. The access
 * report first collects one row per password fetch, then fills in the last-modified details on
 * those same rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pleasant;
using Pleasant.Core;
using MelveTec;
using MelveTec.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.PasswordReports
{
	public partial class PasswordReportsBusinessLayer : IPasswordReportsBusinessLayer
	{
		private readonly IBelriZoBusinessLayer _bl;

		public PasswordReportsBusinessLayer(IBelriZoBusinessLayer bl)
		{
			_bl = bl;
		}

		private class GroupInfo
		{
			public Guid Id { get; set; }
			public string Name { get; set; }

			public GroupInfo(Guid id, string name)
			{
				Id = id;
				Name = name;
			}
		}

		#region CredentailsLiveWithPasswordsOlderThanX

        /// <summary>
        /// Gets a list of credentials for the user role type expired by a certain date time
        /// </summary>
        public IList<Credential> GetCredentialsForUserExpiredBy(BelriZoDataContext dataContext, DateTimeOffset time)
        {
            using (var ds = new DataScope())
            {
                // Credentials without an expiry are dropped by the HasValue test, so ordering by
                // Expires.Value only sees set values; the soonest expiry comes first.
                var credentials = ds.Repository.Linq<ICredential>()
                    .Where(CredentialObjectExpressions.IsCredentialPasswordVisible(dataContext.CurrentUser))
                    .Where(x => (x.Expires.HasValue && x.Expires.Value < time))
                    .OrderBy(x => x.Expires.Value)
                    .Select(x => Credential.FromDataModel(x, dataContext.CurrentUser))
                    .ToList();
                return credentials;
            }
        }
		#endregion

		#region Credential Age

		public IList<PasswordAgeReportInfo> GetCredentialsAge(BelriZoDataContext dataContext, int daysOld)
		{
			using (var ds = new DataScope())
			{
				// Each row starts with whatever SamePasswordSince the constructor gives it; the
				// loop below replaces that only for credentials that have a matching audit event.
				var infos = ds.Repository.Linq<ICredential>().Where(CredentialObjectExpressions.IsCredentialPasswordVisible(dataContext.CurrentUser)).Select(m => new PasswordAgeReportInfo(m)).ToList();

				// Single throws if this event type is missing or defined more than once, so the
				// report fails rather than returning partial ages.
				var credUpdatedEventId = ds.Repository.Linq<IAssignedAuditEventType>().Single(m => m.Identifier == AuditEventBase.CredentialUpdatedIdentifier).Id;

				var autoUpdateSuccessEventId = ds.Repository.Linq<IAssignedAuditEventType>().Single(m => m.Identifier == AuditEventBase.PasswordAutoUpdateSucceededIdentifier).Id;

				// Counts as a password change any auto-update success, or a credential update
				// whose JSON text marks a new password, and keeps the latest such time per
				// credential.
				var credCreateOrNewPass = ds.Repository.Linq<IAuditEvent>().Where(m => m.CredentialObjectId != null).Where(m => m.AssignedEventType.Id == autoUpdateSuccessEventId || (m.AssignedEventType.Id == credUpdatedEventId && m.JsonString != null && m.JsonString.Contains("\"newPassword\":\"true\""))).GroupBy(m => m.CredentialObjectId).Select(
						g => new
						{
							ItemId = g.Key.Value,
							Created = g.Max(m => m.RecordCreatedAt.Value)
						});


				// map all the history times back to the model
				var  credentialEventTimes = credCreateOrNewPass.ToDictionary(m => m.ItemId, m => m.Created);

				foreach (var info in infos)
				{
					DateTimeOffset timestamp;

					if (credentialEventTimes.TryGetValue(info.Id, out timestamp))
					{
						info.SamePasswordSince = timestamp;
					}
				}

				// calculate the paths last so they only need to be calculated once
				// not for each credential

				var parentPaths = CredentialObjectPathHelper.GetFullPaths();

				var now = DateTimeOffset.Now;

				var newestDate = now.AddDays(-daysOld);

				// With daysOld 30 the cutoff is 30 days before now, so a password unchanged for 45
				// days is kept and one changed 10 days ago is left out; daysOld 0 keeps every row
				// not changed in the future.
				var list = infos.Where(m => m.SamePasswordSince <= newestDate).ToList();

				foreach (var info in list)
				{
					// Joins the parent's full path and the credential name directly, adding no
					// separator here.
					info.Path = parentPaths[info.ParentId] + info.Name;
					info.Expired = info.ExpireDate.HasValue && info.ExpireDate.Value < now;
					// TimeSpan.Days drops the fraction, so an age of 45.9 days is reported as 45.
					info.DaysOld = (now - info.SamePasswordSince).Days;

				}

				return list;
			}
		}




		#endregion


		/// <summary>
		///  ger a list of  credenitals and the username who last viewed the credentails password between a date range.
		/// </summary>
		/// <param name="username"> View logs for events associated with this username</param>
		public IList<PasswordAccessReportInfo> GetCredentialsAccess(BelriZoDataContext dataContext, string username, Dtz start, Dtz end)
		{
			// Arguments are checked before any DataScope is opened.
			if (dataContext == null) throw new System.ArgumentNullException("dataContext");
			if (start == null) throw new System.ArgumentNullException("start");
			if (end == null) throw new System.ArgumentNullException("end");

			using (var ds = new DataScope())
			{
				IUser currentUser = dataContext.CurrentUser;
				var passwordAccessReportInfos = GetPasswordAccessReportInfo(ds.Repository, username, start, end, currentUser);
				// Must run after the rows exist, because it only updates rows already in the list.
				SetPasswordModifiedInfo(ds.Repository, passwordAccessReportInfos, currentUser);

				var parentPaths = CredentialObjectPathHelper.GetFullPaths();
				DateTimeOffset now = DateTimeOffset.Now;
				foreach (var info in passwordAccessReportInfos)
				{
					info.Expired = info.ExpireDate.HasValue && info.ExpireDate.Value < now;
					info.Path = parentPaths[info.ParentId] + info.Name;
				}

                return passwordAccessReportInfos;
			}

		}

		private static System.Linq.Expressions.Expression<System.Func<IAuditEvent, bool>> AuditEventUserAndDateRangeExpression(List<IAssignedAuditEventType> auditEventTypes, string username, Dtz start, Dtz end)
		{
			// Both ends of the range are exclusive, and only successful events logged under a
			// session with exactly this username count.
			return m => auditEventTypes.Contains(m.AssignedEventType)
				&& m.Status == AuditStatusEnum.Success
				&& m.Session.Username == username
				&& m.RecordCreatedAt > start.DTO
				&& m.RecordCreatedAt < end.DTO;
		}


		/// <summary>
		/// The password fetches by the user name in the range, one row each, for the entries whose passwords the
		/// current user may see.
		/// </summary>
		private static List<PasswordAccessReportInfo> GetPasswordAccessReportInfo(DataRepository repo, string username, Dtz start, Dtz end, IUser currentUser)
		{
			// Materialised so the expression can test membership with Contains; if no type
			// matches, the report is empty.
			var fetchedEventTypes = repo.Linq<IAssignedAuditEventType>().Where(m => m.Identifier == AuditEventBase.PasswordFetchedIdentifier).ToList();
			var visibleCreds = repo.Linq<ICredential>().Where(CredentialObjectExpressions.IsCredentialPasswordVisible(currentUser));
			// Visibility is filtered in the query, then each remaining event loads its credential
			// separately, so three fetches of one password give three rows.
			return repo.Linq<IAuditEvent>().Where(AuditEventUserAndDateRangeExpression(fetchedEventTypes, username, start, end))
				.Where(m => visibleCreds.Any(c => c.Id == m.CredentialObjectId))
				.ToList()
				.Select(m => new PasswordAccessReportInfo(Credential.FromDataModel(repo.Single<ICredential>(m.CredentialObjectId.Value), currentUser), m.EventType, m.RecordCreatedAt.Value))
				.ToList();
		}

		private static void SetPasswordModifiedInfo(DataRepository repo, List<PasswordAccessReportInfo> visiblePasswordAccessReportInfos, IUser currentUser)
		{
			var credCreatedEventType = repo.Linq<IAssignedAuditEventType>().Single(m => m.Identifier == AuditEventBase.CredentialCreatedIdentifier);

			var credUpdatedEvent = repo.Linq<IAssignedAuditEventType>().Single(m => m.Identifier == AuditEventBase.CredentialUpdatedIdentifier);

			var autoUpdateSuccessEvent = repo.Linq<IAssignedAuditEventType>().Single(m => m.Identifier == AuditEventBase.PasswordAutoUpdateSucceededIdentifier);

			var visibleCreds = repo.Linq<ICredential>().Where(CredentialObjectExpressions.IsCredentialPasswordVisible(currentUser));

			// By operator grouping, the visibility test applies only to creation events; the
			// dictionary is only read for ids already in the report rows.
			var credentialEventTimes = repo.Linq<IAuditEvent>().Where(m => m.CredentialObjectId != null)
				.Where(m =>
					(visibleCreds.Any(c => c.Id == m.CredentialObjectId)
					&&
					m.AssignedEventType == credCreatedEventType)
					|| m.AssignedEventType == autoUpdateSuccessEvent
					||
					(m.AssignedEventType == credUpdatedEvent && m.JsonString != null && m.JsonString.Contains("\"newPassword\":\"true\"")))
				.GroupBy(m => m.CredentialObjectId)
				.ToList()
				.Select(
					g => new
					{
						CredId = g.Key.Value,
						Item = g.Aggregate((curMax, x) => x.RecordCreatedAt.Value > curMax.RecordCreatedAt.Value ? x : curMax)
					})
				.ToDictionary(m => m.CredId, m => m.Item);

			foreach (var passwordAccessReportInfo in visiblePasswordAccessReportInfos)
			{
				IAuditEvent timestamp;

				// Rows whose credential has no qualifying event keep their modified fields unset.
				if (credentialEventTimes.TryGetValue(passwordAccessReportInfo.Id, out timestamp))
				{
					passwordAccessReportInfo.PasswordLastModifiedDate = timestamp.RecordCreatedAt;
					// The modifier is the username of the session that logged the winning event.
					passwordAccessReportInfo.PasswordLastModifiedBy = timestamp.Session.Username;
				}
			}
		}

	}
}
