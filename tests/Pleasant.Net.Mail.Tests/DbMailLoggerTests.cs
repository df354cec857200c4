using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using MelveTec;
using Pleasant.Net.Mail.Logging;
using SelviTia.Support;
using Xunit;

namespace Pleasant.Net.Mail.Tests
{
    /// <summary>
    /// Versions 1 and 1 let the engine set up the mail-logging model on a new database.
    /// </summary>
    public class MailLoggingStructure : ModelDatabaseStructure
    {
        public override long Version { get { return 1; } }
        public override long MinCompatibleVersion { get { return 1; } }
        public override ModelInformation GetModelInformation() { return MailLoggingModelHelper.GetModelInfo(); }
    }

    public class DbMailLoggerTests
    {
        /// <summary>A new PostgreSQL database (MELVETEC_TEST_POSTGRESQL names a role that may create one).</summary>
        private static ConnectionInfo NewDatabase()
        {
            // Without the variable, a local server on the default port is assumed.
            var server = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
                ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";
            // A GUID in "N" form has no hyphens, so the name is a plain identifier and unique per
            // run.
            var name = "mail_" + Guid.NewGuid().ToString("N");
            // Pooling=false makes disposing close the server connection instead of returning it to
            // a pool.
            using (var admin = Database.Create("PostgreSQL", server + ";Pooling=false"))
                admin.CreateDatabase(name);
            // Only the Database part of the connection string changes, to the new database.
            return new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(server, "Database", name) + ";Pooling=false");
        }

        [Fact]
        public void A_sent_message_is_stored_with_its_attachments_and_raw_form_and_failures_are_not()
        {
            Container.Get<IEmailNormalizer>(); // the program's container in place
            using (var engine = new DatabaseEngine(c => c.ConnectTo(NewDatabase()).WithModelAndStructure(new MailLoggingStructure()).AsDefaultEngine()))
            using (var attachment = new MemoryStream(Encoding.ASCII.GetBytes("x")))
            {
                engine.Initialize();
                var message = new MailMessage("sender@mail.test", "a@mail.test") { Subject = "Invoice 7", Body = "Please pay." };
                message.To.Add("b@mail.test");
                message.Attachments.Add(new Attachment(attachment, "invoice.pdf"));
                var logger = new DbMailLogger();
                logger.SentMessage(message);
                // The failed send must not add a row, which lets Single hold below.
                logger.FailedMessage(message, new Exception("refused"));

                using (var scope = new DataScope(RepoSource.New()))
                {
                    var log = scope.Repository.Linq<IMailMessageLog>().Single();
                    // All To addresses are joined in the order they were added.
                    Assert.Equal("a@mail.test, b@mail.test", log.Recipient);
                    Assert.Equal(new[] { "sender@mail.test", "Invoice 7", "Please pay." }, new[] { log.From, log.Subject, log.Body });
                    Assert.Contains("Subject: Invoice 7", Encoding.UTF8.GetString(log.SerializedMessage));
                    Assert.Equal("invoice.pdf", log.AttachmentLogs.Single().Name);
                }
            }
        }
    }
}
