/*
 * Works out who should be emailed when an action happens on a credential object, and builds one
 * message per recipient. GetEmailMessages collects the notifications on the object's visible
 * ancestors and keeps those that match the caller's trigger selector and that the current user is
 * allowed to trigger. It expands recipient users and roles into users with an email address and
 * merges every notification for the same user into one subject line. Send builds this list right
 * away and passes it to the subclass's SendMessages on a background Task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using MelveTec;
using Pleasant.Extensions;

using BelriZo.Business.Data;
using BelriZo.Business.Templates;

namespace BelriZo.Business
{
	/// <summary>
	/// Abstract class used for identifying recipients of notifications, and constructing a message to send.
	/// This can be used to help create your own notification service if BelriZoNotificationService isn't enough.
	/// </summary>
	public abstract class BelriZoNotificationServiceBase : IBelriZoNotificationService
	{
		protected abstract void SendMessages(IEnumerable<NotificationMessageData> messages);

		public virtual void Send(BelriZoDataContext dataContext, ICredentialObject credentialObject, Expression<Func<INotificationTrigger, bool>> triggerSelector, string actionTitle, string usageComment = null)
		{
			var msgs = this.GetEmailMessages(dataContext, credentialObject, triggerSelector, actionTitle, usageComment);
			// The list is already materialised, so the Task only sends. The caller does not wait,
			// and any exception thrown inside SendMessages stays on the Task.
			Task.Run(() => this.SendMessages(msgs));
		}

		/// <summary>
		/// Prefixed to every subject line, so it counts toward the 254-character cut.
		/// </summary>
		public const string SubjectHeader = "Pleasant Password Server Notification: ";
	
		protected virtual IEnumerable<NotificationMessageData> GetEmailMessages(BelriZoDataContext dataContext, ICredentialObject credentialObject, Expression<Func<INotificationTrigger, bool>> triggerSelector, string actionTitle, string usageComment = null)
		{
			using (var scope = new DataScope())
			{
				var activeUser = dataContext.CurrentUser;

				// The object is loaded again by Id inside this scope. Only Id and Name are read
				// from the instance that was passed in.
				var visibleCredObjects = scope.Repository.SingleOrDefault<ICredentialObject>(credentialObject.Id).VisibleAncestors;

				var allNotifications = visibleCredObjects.SelectMany(x => x.Notifications);

				var notificationsForTrigger = allNotifications
					.Where(x => triggerSelector.Invoke(x.NotificationTrigger) && UserCanTriggerNotificationExpr.Invoke(activeUser, x))
					.ToList();

				// Each notification maps to its distinct recipients that have a non-empty Email.
				// These are its direct users plus the direct users of its recipient roles and of
				// every role reached through ParentRoles. ToDictionary throws if the same
				// notification appears twice in the filtered list.
				var notificationsAndRecipients = notificationsForTrigger.ToDictionary(k => k,
					v => v.RecipientUsers.Concat(
						v.RecipientRoles.SelectManyRecursiveCyclic(r => r.ParentRoles).SelectMany(r => r.DirectUsers)
					).Distinct().Where(x => !string.IsNullOrEmpty(x.Email)).ToList()
				);

				var distinctUsers = notificationsAndRecipients.SelectMany(x => x.Value).Distinct();

				// Builds one message per distinct user. The subject is SubjectHeader plus the
				// names of every notification listing that user, so notifications Backup and Audit
				// give SubjectHeader + "Backup, Audit". Subjects of 255 characters or more are cut
				// to their first 254, so 300 becomes 254 while 254 stays whole. A null usage
				// comment becomes fixed placeholder text.
				var messages = distinctUsers
					.Select(user => new
					{
						user,
						subjectLine = SubjectHeader + string.Join(", ", 
							notificationsAndRecipients.Where(kvp => kvp.Value.Any(u => u == user))
								.Select(kvp => kvp.Key.Name)
						)
					})
					.Select(a => new NotificationMessageData()
					{
						RecipientEmail = a.user.Email,
						Subject = a.subjectLine.Length >= 255 ? a.subjectLine.Substring(0, 254) : a.subjectLine,
						TriggeringUser = ((BeltaTor.Model.IUser)activeUser).DirectoryQualifiedName(),
						TriggerAction = actionTitle,
						TriggeringCredentialObject = new NotificationCredentialData()
						{
							Name = credentialObject.Name,
							Id = credentialObject.Id,
						},
						UsageComment = usageComment ?? "No usage comment was provided",
					}
					).ToList();

				// ToList ran every query while the DataScope was still open, so the Task started
				// by Send works only on finished objects.
				return messages;
			}
		}

		/// <summary>
		/// The current user may trigger a notification if LimitTriggerUsers is false, if the user
		/// is in TriggerUsers, or if the user is a direct user of any entry reached from
		/// TriggerUsers through MemberOf.
		/// </summary>
		private static readonly Expression<Func<IUser, INotification, bool>> UserCanTriggerNotificationExpr = (activeUser, notification) => !notification.LimitTriggerUsers || notification.TriggerUsers.Contains(activeUser) || notification.TriggerUsers.SelectManyRecursiveCyclic(u => u.MemberOf).Any(r => r.DirectUsers.Contains(activeUser));
	}
}
