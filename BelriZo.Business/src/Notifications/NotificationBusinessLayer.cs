/*
 * Finds credential objects whose expiry falls within a notification's lead time and builds one
 * email message per expiring object and recipient. GatherEmailMessages runs the work through
 * BusinessWrapper. Inside one DataScope the work loads the existing notify actions as a record of
 * (notification, object) pairs already handled. It then loads the notifications that have a lead
 * time and filters the visible descendants of each one's credential object. Each newly found
 * object gets a notify action created in the repository, so that pair is skipped on later runs.
 */
namespace BelriZo.Business.Notifications
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Linq.Expressions;
    using MelveTec;
    using Pleasant.Extensions;
    using NHibernate.Linq;
    using Data;
    using SelviTia.Support;
    using SelviTia.Support.Wpf;
    using Templates;
    using LinqKit;

    public class NotificationBusinessLayer : INotificationBusinessLayer
    {
        private readonly BusinessWrapper _businessWrapper;

        public NotificationBusinessLayer()
        {
            _businessWrapper = new BusinessWrapper();
        }

        /// <summary>
        /// Recipients are the notification's direct users plus the direct users of the roles that
        /// SelectManyRecursiveCyclic yields over ParentRoles from its recipient roles, with
        /// duplicates removed by Distinct.
        /// </summary>
        private readonly Expression<Func<INotification, IEnumerable<IUser>>> ReceipientsFromNotification = n
            => n.RecipientUsers.Concat(n.RecipientRoles.SelectManyRecursiveCyclic(r => r.ParentRoles).SelectMany(r => r.DirectUsers)).Distinct();

        public IEnumerable<PasswordExpiryMessageData> GatherEmailMessages(BelriZoDataContext dataContext)
        {
            return _businessWrapper.DoBusinessWork(() => DoGatherEmailMessages(dataContext), true);
        }

        private IEnumerable<PasswordExpiryMessageData> DoGatherEmailMessages(BelriZoDataContext dataContext)
        {
            // Taken once so that every expiry comparison in this run uses the same instant.
            var now = DateTimeOffset.Now;

            Expression<Func<INotification, TimeSpan>> getSpan =
                n => n.PasswordExpireLeadTime.Value;

            Func<INotification, bool> z =
                n => n.PasswordExpireLeadTime != null;

            // True only for a strictly future expiry within the span: with a 7-day lead, an expiry
            // 3 days or exactly 7 days ahead passes, but one at now or yesterday fails.
            Func<ICredentialObject, TimeSpan, bool> willExpireSoon =
                (o, span) =>
                    o.Expires != null &&
                    ((o.Expires - now) > TimeSpan.Zero) &&
                    ((o.Expires - now) <= span);


            List<INotifyAction> notifyActions;
            List<INotification> notificationsWithExpiringObjects;

            using (var scope = new DataScope())
            {

                notifyActions = scope.Repository.Linq<INotifyAction>()
                    .Where(a => a.CredentialObject.Expires != null)
                    .ToList();

                // Keyed by (notification id, object id); a lookup accepts duplicate pairs, which a
                // dictionary would not.
                var ackDictionary = notifyActions.ToLookup(a => Tuple.Create(a.Notification.Id, a.CredentialObject.Id), v => true);

                Func<INotification, ICredentialObject, bool> checkIfExpiring2 =
                    (n, o) =>
                    {
                        Tuple<Guid, Guid> key = Tuple.Create(n.Id, o.Id);
                        // True only when no notify action exists yet for the pair, so each pair
                        // produces messages once.
                        return (!ackDictionary.Contains(key));
                    };

                // Because z is a Func, not an Expression, this Where is the in-memory Enumerable
                // one: notifications are fetched with their credential object, and those without a
                // lead time are dropped afterwards.
                notificationsWithExpiringObjects =
                     scope.Repository.Linq<INotification>()
                        .Fetch(n => n.CredentialObject)
                        .Where(z)
                        .ToList();

                var messageList = new List<PasswordExpiryMessageData>();

                notificationsWithExpiringObjects.ForEach(
                    n =>
                    {
                        IObservableList<ICredentialObject> objects = n.CredentialObject.VisibleDescendants;

                        var objectsThatNeedToExipireSoon = objects
                            .Where(o => o.Expires != null)
                            .Where(o => checkIfExpiring2(n, o))
                            .Where(o => willExpireSoon(o, getSpan.Invoke(n)))
                            .ToList();

                        objectsThatNeedToExipireSoon.ForEach(
                            e =>
                            {
                                // Records the pair so that checkIfExpiring2 rejects it on the next
                                // run.
                                var notifyAction = scope.Repository.New<INotifyAction>();

                                notifyAction.SetCredentialObject(e, SetOptions.OneSide);
                                notifyAction.SetNotification(n, SetOptions.OneSide);

                                scope.Repository.Create(notifyAction);

                            });

                        // Recomputed for each notification, because recipients differ per
                        // notification.
                        IEnumerable<IUser> recipients = ReceipientsFromNotification.Invoke(n);

                        // Cross product: 2 expiring objects and 3 recipients give 6 messages, and
                        // an empty side gives none.
                        var messages =
                            from e in objectsThatNeedToExipireSoon
                            from u in recipients
                            select new PasswordExpiryMessageData
                            {
                                RecipientEmail = u.Email,
                                Notification = new NamedData { Id = n.Id, Name = n.Name },
                                ExpireLeadTime = n.PasswordExpireLeadTime.Value,
                                CredentialObject = new NamedData { Id = e.Id, Name = e.Name },
                                ExpireDate = e.Expires.GetValueOrDefault(),
                            };

                        messageList.AddRange(messages);
                    });

                return messageList;
            }
        }
    }
}
