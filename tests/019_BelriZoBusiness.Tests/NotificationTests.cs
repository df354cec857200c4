using System;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class NotificationTests
    {
        /// <summary>
        /// The password expiry processor's gathering (run every few minutes): a notification with a lead time warns its
        /// recipients of an entry below it that expires within that time, once.
        /// </summary>
        [Fact]
        public void An_entry_expiring_within_a_notifications_lead_time_gives_its_recipient_one_expiry_message()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            {
                var business = Service.Get<IBelriZoBusinessLayer>();
                var admin = BusinessSetup.ContextOf("admin");
                BusinessSetup.AddUser("carol");
                Guid carol;
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var user = scope.Repository.Linq<IUser>().Single(u => u.UserName == "carol");
                    user.Email = "carol@example.test";
                    scope.Repository.Save(user);
                    scope.FlushAndComplete();
                    carol = user.Id;
                }
                var root = business.ReadCredentialGroup(admin, null, 0).Id;
                var entry = business.CreateCredential(admin, new Credential { Name = "Expiring", Password = "x", CredentialGroupId = root, Expires = DateTimeOffset.Now.AddHours(2) });
                business.CreateCredential(admin, new Credential { Name = "Later", Password = "x", CredentialGroupId = root, Expires = DateTimeOffset.Now.AddDays(3) });
                var trigger = business.CreateNotificationTrigger(admin, new NotificationTrigger { Name = "Expiry", ExpiringPassword = true });
                business.CreateNotification(admin, new Notification
                {
                    Name = "Root expiry", CredentialObject = new CredentialObject { Id = root }, NotificationTrigger = new NotificationTrigger { Id = trigger },
                    RecipientUsers = { new NotificationUser { Id = carol } }, PasswordExpireLeadTime = TimeSpan.FromHours(24)
                });

                var gatherer = Service.Get<INotificationBusinessLayer>();
                var message = gatherer.GatherEmailMessages(admin).Single();
                Assert.Equal("carol@example.test", message.RecipientEmail);
                Assert.Equal(entry, message.CredentialObject.Id);
                Assert.Empty(gatherer.GatherEmailMessages(admin));
            }
        }
    }
}
