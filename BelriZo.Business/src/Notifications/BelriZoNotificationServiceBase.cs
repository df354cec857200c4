using System;
using System.Collections.Generic;
using System.Linq;
using BeltaTor.Model;
using BelriZo.Business.Data;
using BelriZo.Business.Templates;
using LinqKit;
using MelveTec;
using Pleasant.Extensions;

namespace BelriZo.Business.Notifications
{
	/// <summary>
	/// Finds the recipients of the notifications an action triggers and builds one message for each; sending is
	/// left to the derived service.
	/// </summary>
	public abstract class BelriZoNotificationServiceBase : IBelriZoNotificationService
	{
		public const string SubjectHeader = "Pleasant Password Server Notification: ";

		public abstract void SendMessages(IEnumerable<NotificationMessageData> messages);

		public abstract void SendMessages(IEnumerable<PasswordExpiryMessageData> messages);

		public virtual void Send(BelriZoDataContext dataContext, IBelriZoNotificationArgs args, string usageComment = null)
		{
			var messages = GetEmailMessages(dataContext, args, usageComment);
			if (messages.Any())
			{
				SendMessages(messages);
			}
		}

		/// <summary>
		/// For each object the action touched, the notifications set on it or on a visible ancestor (and, for a
		/// move, on its old parent and that parent's ancestors) whose trigger the selector matches and which the
		/// acting user may trigger. Each recipient with an e-mail address, direct or through a role or its parent
		/// roles, gets one message per object, naming every notification that reached them.
		/// </summary>
		protected virtual IList<NotificationMessageData> GetEmailMessages(BelriZoDataContext dataContext, IBelriZoNotificationArgs args, string usageComment)
		{
			var messages = new List<NotificationMessageData>();
			using (var scope = new DataScope())
			{
				var activeUser = dataContext.CurrentUser;
				var selector = args.TriggerSelector.Compile();
				foreach (var id in args.TriggerObjectsIds)
				{
					var credentialObject = scope.Repository.SingleOrDefault<ICredentialObject>(id);
					if (credentialObject == null)
					{
						continue;
					}
					var watched = credentialObject.VisibleAncestors.AsEnumerable();
					var oldParent = args.OldParentsIds == null ? null : scope.Repository.SingleOrDefault<ICredentialObject>(args.OldParentId(id));
					if (oldParent != null)
					{
						watched = watched.Concat(oldParent.VisibleAncestors);
					}
					var notifications = watched.SelectMany(x => x.Notifications).Distinct()
						.Where(x => x.NotificationTrigger != null && selector(x.NotificationTrigger) && UserCanTrigger(activeUser, x))
						.ToList();
					var recipients = notifications.ToDictionary(k => k, v => v.RecipientUsers.Concat(
							v.RecipientRoles.SelectManyRecursiveCyclic(r => r.ParentRoles).SelectMany(r => r.DirectUsers)
						).Distinct().Where(x => !string.IsNullOrEmpty(x.Email)).ToList());
					foreach (var user in recipients.SelectMany(x => x.Value).Distinct())
					{
						var subject = SubjectHeader + string.Join(", ", recipients.Where(kvp => kvp.Value.Contains(user)).Select(kvp => kvp.Key.Name));
						messages.Add(new NotificationMessageData
						{
							RecipientEmail = user.Email,
							Subject = subject.Length >= 255 ? subject.Substring(0, 254) : subject,
							TriggeringUser = activeUser == null ? null : ((BeltaTor.Model.IUser)activeUser).DirectoryQualifiedName(),
							TriggerAction = args.Action,
							TriggeringCredentialObject = new NamedData { Id = credentialObject.Id, Name = credentialObject.Name },
							UsageComment = usageComment ?? "No usage comment was provided",
						});
					}
				}
			}
			return messages;
		}

		/// <summary>
		/// A notification with no triggering users or roles is triggered by anyone; otherwise the user must be one
		/// of them, or hold one of the roles directly or through a parent role.
		/// </summary>
		private static bool UserCanTrigger(BelriZo.Business.Data.IUser user, INotification notification)
		{
			if (!notification.TriggeringUsers.Any() && !notification.TriggeringRoles.Any())
			{
				return true;
			}
			return user != null && (notification.TriggeringUsers.Contains(user)
				|| user.GetEffectiveRoles<BelriZo.Business.Data.IRole>().Any(r => notification.TriggeringRoles.Contains(r)));
		}
	}
}
