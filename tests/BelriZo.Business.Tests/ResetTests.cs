using System.Linq;
using System.Net;
using System.Net.Sockets;
using BelriZo.Business.Data;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Business.Templates;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Net.Mail.Tests;
using Pleasant.Processing;
using Pleasant.Templating;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class ResetTests
    {
        /// <summary>
        /// As the e-mailed reset ends: the new password is set and the administrators' alert looked up; the seeded
        /// Default Policy has no challenge policy, and so no alert.
        /// </summary>
        [Fact]
        public void The_reset_sets_the_password_of_a_user_of_the_default_policy_which_has_no_challenge_policy()
        {
            BusinessSetup.Start();
            using (BusinessSetup.NewSeededEngine())
            {
                BusinessSetup.AddUser("dana");
                Service.Get<ISelfServeResetBusinessLayer>().ResetUserPassword(BusinessSetup.ContextOf("dana"), "dana", "Reset-Pass2");
                using (var scope = new DataScope(RepoSource.New()))
                {
                    Assert.True(scope.Repository.Linq<IUser>().Single(u => u.UserName == "dana").VerifyLocalPassword("Reset-Pass2"));
                }
            }
        }

        /// <summary>
        /// An edited reset alert, saved as the template business layer saves it, is loaded back from its rows by the
        /// alert's processor, and its text is what the mail carries.
        /// </summary>
        [Fact]
        public void The_reset_alert_mail_carries_the_text_of_the_stored_template()
        {
            BusinessSetup.Start();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using (BusinessSetup.NewSeededEngine())
            using (var smtp = new LoopbackSmtpServer(port))
            {
                var admin = BusinessSetup.ContextOf("admin");
                var business = Service.Get<IBelriZoBusinessLayer>();
                var smtpConfig = business.ReadSmtpConfig(admin);
                smtpConfig.Enabled = true;
                smtpConfig.Host = "127.0.0.1";
                smtpConfig.Port = port;
                smtpConfig.From = "server@site.test";
                smtpConfig.Username = null;
                business.UpdateSmtpConfig(admin, smtpConfig);
                var templates = Service.Get<IEmailTemplateBusinessLayer>();
                var template = templates.LoadTemplate(admin, typeof(PasswordResetTemplateData).AssemblyQualifiedName);
                template[typeof(EmailHtmlBodyContentPart)] = "<p>{{ User }} reset a password: stored text</p>";
                templates.SaveTemplate(admin, template);

                Service.Get<SecureEmailTemplateProcesssor>().Execute(new TemplateProcessorParameters(typeof(EmailTemplateLayout), typeof(PasswordResetTemplateData)),
                    new SimpleEnumerableDataSourceFactory<PasswordResetMessageData>(new[] { new PasswordResetMessageData { User = "dana", RecipientEmail = "admin@site.test", Subject = "Reset" } }));

                Assert.Contains("<p>dana reset a password: stored text</p>", smtp.Messages.Single());
            }
        }
    }
}
