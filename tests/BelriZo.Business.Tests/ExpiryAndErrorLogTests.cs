using System;
using System.Linq;
using BelriZo.Business.Data;
using BelriZo.Business.Notifications;
using MelveTec;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class ExpiryAndErrorLogTests
    {
        /// <summary>
        /// The 'ExpiryPassword' chain's processor asks the notification business layer for the messages of entries
        /// whose password expires within a notification's lead time, with a data context of its own.
        /// </summary>
        [Fact]
        public void The_expiry_run_gathers_a_message_for_the_entry_expiring_within_the_lead_time_once()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            {
                var business = Service.Get<IBelriZoBusinessLayer>();
                var admin = BusinessSetup.ContextOf("admin");
                var root = business.ReadCredentialGroup(admin, null, 0).Id;
                business.CreateCredential(admin, new Credential { Name = "Mail", CredentialGroupId = root, Expires = DateTimeOffset.Now.AddDays(1) });
                business.CreateCredential(admin, new Credential { Name = "Later", CredentialGroupId = root, Expires = DateTimeOffset.Now.AddDays(5) });
                using (var scope = new TransactionDataScope(RepoSource.New()))
                {
                    var user = scope.Repository.Linq<IUser>().Single(u => u.UserName == "admin");
                    user.Email = "admin@example.test";
                    var notification = scope.Repository.New<INotification>();
                    notification.Name = "Expiring passwords";
                    notification.PasswordExpireLeadTime = TimeSpan.FromDays(2);
                    notification.CredentialObject = scope.Repository.Single<ICredentialObject>(root);
                    notification.RecipientUsers.Add(user);
                    scope.Repository.Create(notification);
                    scope.FlushAndComplete();
                }

                var processorContext = new BelriZoDataContext(Guid.Empty, "Expiry Password Processor", "0.0.0.0", Guid.NewGuid().ToString(), AuditSessionType.Internal);
                var notifications = Service.Get<INotificationBusinessLayer>();
                var message = Assert.Single(notifications.GatherEmailMessages(processorContext));
                Assert.Equal("admin@example.test", message.RecipientEmail);
                Assert.Equal("Mail", message.CredentialObject.Name);
                Assert.Equal(TimeSpan.FromDays(2), message.ExpireLeadTime);
                // The run records that it told of this entry: the next run has nothing to send.
                Assert.Empty(notifications.GatherEmailMessages(processorContext));
            }
        }

        /// <summary>
        /// Errors logged in the program are kept in ErrorLog (AddDatabaseLogger, as the site's start calls it). The
        /// test database opens a connection per repository (no pooling), so one left open would still be counted.
        /// </summary>
        [Fact]
        public void A_logged_error_with_a_long_exception_is_stored_once_and_a_failing_store_does_not_come_back_into_it()
        {
            BusinessSetup.Start();
            using (var engine = BusinessSetup.NewSeededEngine())
            {
                BelriZoDatabase.AddDatabaseLogger();
                try
                {
                    var log = Pleasant.Logging.LogManager.GetLogger("Tests." + new string('n', 300));
                    var exception = new InvalidOperationException(new string('e', 5000));
                    log.Error("The store failed: " + new string('m', 300), exception);
                    using (var scope = new DataScope(RepoSource.New()))
                    {
                        var stored = Assert.Single(scope.Repository.Linq<IErrorLog>().ToList());
                        Assert.Equal(exception.ToString(), stored.Exception);
                        Assert.StartsWith("The store failed: mmm", stored.Message);
                    }

                    // The table is gone: the insert fails, and NHibernate logs that failure as an error.
                    Execute(engine, "ALTER TABLE \"ErrorLog\" RENAME TO \"ErrorLogAway\"");
                    log.Error("Not stored");
                    Assert.Equal(0L, Execute(engine, "SELECT count(*) FROM pg_stat_activity WHERE datname = current_database() AND pid <> pg_backend_pid()"));
                    Execute(engine, "ALTER TABLE \"ErrorLogAway\" RENAME TO \"ErrorLog\"");
                    using (var scope = new DataScope(RepoSource.New()))
                    {
                        Assert.Equal(1, scope.Repository.Linq<IErrorLog>().Count());
                    }
                }
                finally
                {
                    NLog.LogManager.Configuration.RemoveTarget("BelriZoDatabase");
                }
            }
        }

        private static long Execute(DatabaseEngine engine, string sql)
        {
            using (var database = engine.CreateDatabase())
            using (var command = database.CreateCommand(sql))
            {
                return Convert.ToInt64(command.ExecuteScalar() ?? 0L);
            }
        }
    }
}
