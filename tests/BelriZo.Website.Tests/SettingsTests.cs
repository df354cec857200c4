using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text.RegularExpressions;
using BelriZo.Business;
using BelriZo.Business.BackupRestore;
using BelriZo.Business.Data;
using BelriZo.Client;
using BelriZo.Client.ServiceModels;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Xunit;

namespace BelriZo.Website.Tests
{
    /// <summary>
    /// Each settings page's save, read back through the business layer on the site's database.
    /// </summary>
    [Collection("site")]
    public class SettingsTests
    {
        /// <summary>
        /// This is set on the first Read and kept for the class. Xunit makes a new instance for
        /// each test, so an instance field would initialize the database again every time.
        /// </summary>
        private static DatabaseEngine _engine;
        private readonly TestSite _site;

        /// <summary>
        /// This runs once, before the first test of the class. Service.Get in Read depends on the
        /// container it sets up.
        /// </summary>
        static SettingsTests()
        {
            // The business layer's assemblies are loaded so that the container finds their modules.
            foreach (var name in typeof(BelriZoBusinessLayer).Assembly.GetReferencedAssemblies().Where(n => !n.Name.StartsWith("System")))
                System.Reflection.Assembly.Load(name);
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new BusinessModuleLevel(), new Pleasant.Web.Mvc.WebModuleLevel());
            // The licence state of a read here, as the site's start sets it.
            PasswordServerActivation.Initialize(Service.Get<Pleasant.Activation.ActivationManager>());
        }

        public SettingsTests(TestSite site)
        {
            _site = site;
        }

        [Fact]
        public void The_general_settings_page_saves_the_settings()
        {
            Save("Admin/Settings", "Suggest", "true", "ClickableLinks", "true", "WarnLinks", "true", "NoClientTab", "true", "LockLanguage", "auto", "UserAlertThreshold", "7", "ResetUserAlertThreshold", "3");
            var settings = Read(Settings);
            Assert.True(settings.NoClientTab);
            Assert.Equal(7, settings.UserAlertThreshold);
        }

        [Fact]
        public void The_email_page_saves_the_servers_smtp_account()
        {
            // Mail is saved switched off. The mail tests switch it on with SQL and off again
            // afterwards.
            Save("Admin/Settings/Email", "Enabled", "false", "EnableSsl", "false", "Host", "127.0.0.1", "Port", "2525", "From", "server@example.test", "Username", "", "Password", "");
            var smtp = Read((bl, dc) => bl.ReadSmtpConfig(dc));
            Assert.Equal("127.0.0.1", smtp.Host);
            Assert.Equal(2525, smtp.Port);
            Assert.Equal("server@example.test", smtp.From);
        }

        [Fact]
        public void The_appearance_page_saves_the_appearance()
        {
            Save("Admin/Settings/Appearance", "BackgroundColour", "blue", "EnableVersioningInfo", "true");
            Assert.Equal("blue", Read(Settings).WebInterfaceBackgroundColor);
        }

        [Fact]
        public void The_single_sign_on_page_saves_the_ssh_proxys_port_and_the_running_proxy_takes_the_new_domain()
        {
            // The proxy sends the browser to its domain's sign-in leg (/Auth), which the portal answers; proxy.net at first.
            Assert.StartsWith("/ProxyPortalAuth/ProxySignIn", SignInLeg("proxy.net"));
            // The proxy domain is saved back to proxy.net in finally, because other tests on the
            // shared site expect that domain.
            try
            {
                Save("Admin/Settings/SSO", "ProxyDomain", "proxy.example.test", "RdpProxyIp", "127.0.0.1", "RdpProxyPort", "7070", "SshProxyPort", "2222", "SshServerKey", "");
                var settings = Read(Settings);
                Assert.Equal(2222, settings.SshProxyPort);
                Assert.Equal("127.0.0.1:7070", settings.RdpProxyAddress);
                // No restart: the proxy's domain is the new one.
                Assert.StartsWith("/ProxyPortalAuth/ProxySignIn", SignInLeg("proxy.example.test"));
                // With no redirect from the old domain, its sign-in leg no longer answers.
                Assert.Null(SignInLeg("proxy.net"));
            }
            finally
            {
                Save("Admin/Settings/SSO", "ProxyDomain", "proxy.net", "RdpProxyIp", "127.0.0.1", "RdpProxyPort", "7070", "SshProxyPort", "2222", "SshServerKey", "");
            }
        }

        /// <summary>Where the proxy domain's sign-in leg on that host sends the browser; null where no such page answers.</summary>
        private string SignInLeg(string host)
        {
            var browser = new Browser(_site) { Host = host };
            browser.Get("Auth?RetUrl=http%3a%2f%2fintranet.test%2f");
            // Location is null when the answer is not a redirect.
            return browser.Location;
        }

        [Fact]
        public void The_syslog_page_saves_the_syslog_server()
        {
            Save("Admin/Logging/SysLog", "Host", "127.0.0.1", "Port", "1514", "Facility", "LocalUse3", "Enabled", "false");
            var syslog = Read((bl, dc) => bl.ReadSysLogConfiguration(dc));
            Assert.Equal("127.0.0.1", syslog.Host);
            Assert.Equal(1514, syslog.Port);
            Assert.Equal(SyslogNet.Client.Facility.LocalUse3, syslog.Facility);
        }

        [Fact]
        public void An_event_type_switched_off_on_the_logging_settings_page_is_no_longer_recorded()
        {
            SignedIn();
            // The event type's id is found by its name, so the test does not depend on ids the
            // database assigns.
            var logOn = Read((bl, dc) => bl.ReadAssignableEventsForSettings(dc)).Single(e => e.Name == "Session Log On").Id.ToString();
            var admin = Submit("Admin/Logging/Settings", "Admin/LogSettingsGrid/Update", "Id", logOn, "Enabled", "false");
            try
            {
                // This counts log-on entries instead of testing for one, because earlier sign-ins
                // on the shared database are already listed.
                Func<int> logOns = () => Regex.Matches(admin.Post("Admin/LoggingEventsGrid/Select", "page", "1", "pageSize", "0"), "\"EventType\":\"Session Log On\"").Count;
                var before = logOns();
                // This sign-in would add an entry if the type were still on.
                SignedIn();
                Assert.Equal(before, logOns());
            }
            finally
            {
                // The type is switched on again, because the audit log test in SiteTests expects
                // log-on entries.
                Submit("Admin/Logging/Settings", "Admin/LogSettingsGrid/Update", "Id", logOn, "Enabled", "true");
            }
        }

        [Fact]
        public void The_notification_trigger_page_creates_a_trigger_and_edits_it()
        {
            // The empty id makes the page create a trigger. It is then found again by name, since
            // its id is only known after the save.
            Save("Admin/NotificationTrigger/Edit", "Id", Guid.Empty.ToString(), "Name", "Password seen", "ViewEntryPassword", "true");
            var trigger = Read((bl, dc) => bl.ReadNotificationTriggers(dc)).Single(t => t.Name == "Password seen");
            Assert.True(trigger.ViewEntryPassword);

            Save("Admin/NotificationTrigger/Edit/" + trigger.Id, "Id", trigger.Id.ToString(), "Name", "Entry changed", "ModifyEntries", "true");
            trigger = Read((bl, dc) => bl.ReadNotificationTrigger(dc, trigger.Id));
            Assert.Equal("Entry changed", trigger.Name);
            Assert.True(trigger.ModifyEntries);
            // A flag that is not posted is saved as false: the edit replaces the flags rather than
            // adding to them.
            Assert.False(trigger.ViewEntryPassword);
        }

        [Fact]
        public void The_comment_trigger_page_creates_a_trigger()
        {
            Save("Admin/CommentTrigger/Edit", "Id", Guid.Empty.ToString(), "Name", "Reason to read", "ViewEntryPassword", "true");
            Assert.True(Read((bl, dc) => bl.ReadCommentTriggers(dc)).Single(t => t.Name == "Reason to read").ViewEntryPassword);
        }

        [Fact]
        public void The_client_configuration_page_adds_an_uploaded_configuration_and_makes_it_the_default()
        {
            var admin = SignedIn();
            admin.Get("Admin/ClientConfig");
            admin.PostFile("Admin/ClientConfig/Create", "configFile", "team.xml", "<Configuration><Application><MainWindow><X>10</X></MainWindow></Application></Configuration>", "Name", "Team", "Client", "KeePass");
            Assert.Equal(HttpStatusCode.Found, admin.Status);
            var config = Read((bl, dc) => bl.ReadClientConfigs(dc)).Single(c => c.Name == "Team");
            // The window's place is the client's own: it is taken out of the file.
            Assert.Equal("<Configuration>\n  <Application>\n    <MainWindow />\n  </Application>\n</Configuration>", config.ConfigXml.Replace("\r", ""));

            var rule = Read((bl, dc) => bl.ReadDefaultConfigRule(dc));
            // The rule keeps its own id; the posted DaysTillOfflineExpiry comes back as
            // DaysTillExpiry.
            Save("Admin/ClientConfig", "Id", rule.Id.ToString(), "DefaultConfig.Id", config.Id.ToString(), "DaysTillOfflineExpiry", "5");
            rule = Read((bl, dc) => bl.ReadDefaultConfigRule(dc));
            Assert.Equal(config.Id, rule.ClientConfig.Id);
            Assert.Equal(5, rule.DaysTillExpiry);
        }

        [Fact]
        public void A_role_rule_added_on_the_client_configuration_grid_comes_back_with_the_id_it_was_saved_under()
        {
            var admin = SignedIn();
            admin.Get("Admin/ClientConfig");
            admin.PostFile("Admin/ClientConfig/Create", "configFile", "roles.xml", "<Configuration />", "Name", "For a role", "Client", "KeePass");
            var config = Read((bl, dc) => bl.ReadClientConfigs(dc)).Single(c => c.Name == "For a role").Id;
            var role = Read((bl, dc) =>
            {
                // The role is read through a data scope of its own; the business layer and context
                // passed in go unused.
                using (var scope = new DataScope(RepoSource.New()))
                    return scope.Repository.Linq<IRole>().Single(r => r.Name == "Administration").Id;
            });

            var answer = Submit("Admin/ClientConfig", "Admin/ConfigRoleRulesGrid/Insert", "RoleId", role.ToString(), "RoleConfig.Id", config.ToString(), "DaysTillExpiry", "0").Page;
            var rule = Read((bl, dc) => bl.ReadConfigRulesForRoles(dc)).Single(r => r.RoleId == role);
            // The grid's JSON answer must carry the same id the rule is stored under.
            Assert.Contains("\"Id\":\"" + rule.Id + "\"", answer);
        }

        [Fact]
        public void The_private_folder_page_saves_the_default_access_level()
        {
            Save("Admin/PrivateFolder", "CreatePrivateFoldersForImports", "false", "DefaultPermissionForPrivateFolders", DatabaseInitializer.DefaultPermSetRead.ToString());
            var settings = Read(Settings);
            Assert.False(settings.CreatePrivateFoldersForImports);
            Assert.Equal(DatabaseInitializer.DefaultPermSetRead, settings.DefaultPermissionForPrivateFolders);
        }

        [Fact]
        public void The_backup_page_saves_the_schedule_and_the_backups_parameters()
        {
            // The fields the page renders, as a browser posts them, with the administrator's values typed in.
            var typed = new Dictionary<string, string> { { "Enabled", "true" }, { "CronExpression", "0 0 2 ? * MON *" }, { "Parameters.NumberOfBackups", "3" },
                { "Parameters.Key", "backup key" }, { "Parameters.Folder", "/tmp/Nightly" }, { "Parameters.Prefix", "Nightly" } };
            var page = SignedIn().Get("Admin/ManageDb/Backup");
            // Fields are grouped by name so that a name rendered twice is posted once, with its
            // first value or the typed one. The page's token is left out because Post adds its
            // own.
            var fields = Regex.Matches(page, "<input [^>]*name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\"").Cast<Match>()
                .GroupBy(input => input.Groups[1].Value, input => WebUtility.HtmlDecode(input.Groups[2].Value)).Where(input => input.Key != "__RequestVerificationToken")
                .SelectMany(input => new[] { input.Key, typed.TryGetValue(input.Key, out var value) ? value : input.First() });
            Save("Admin/ManageDb/Backup", fields.ToArray());

            var config = Read((bl, dc) => Service.Get<IDbBackupRestoreBusinessLayer>().ReadBackupConfig(dc));
            Assert.True(config.Enabled);
            Assert.Equal("0 0 2 ? * MON *", config.CronExpression);
            // The four values are compared as one array so a failure shows all of them.
            Assert.Equal(new object[] { 3, "backup key", "/tmp/Nightly", "Nightly" },
                new object[] { config.Parameters.NumberOfBackups, config.Parameters.Key, config.Parameters.Folder, config.Parameters.Prefix });
        }

        [Fact]
        public void The_backup_trees_read_of_a_folder_that_is_not_there_answers_with_an_error()
        {
            var admin = SignedIn();
            admin.Get("Admin/ManageDb/GetChildren?id=Missing");
            Assert.Equal(HttpStatusCode.OK, admin.Status);
            // The error comes in the body of a 200 answer, not as an error status.
            Assert.Contains("\"error\":", admin.Page);
        }

        [Fact]
        public void A_notifications_update_renames_it()
        {
            Guid entryId;
            // The API client is disposed once the entry is added; the rest of the test goes
            // through pages.
            using (var client = _site.ApiClient())
                entryId = client.AddCredential(new SCredential { Name = "Watched", Password = "x", GroupId = client.GetRootCredentialGroupId() });
            var trigger = Read((bl, dc) => bl.ReadNotificationTriggers(dc)).First(t => !t.ExpiringPassword).Id.ToString();
            Submit("Admin/NotificationTrigger", "WebClient/Notification/Create", "credentialObjectId", entryId.ToString(), "ChosenTrigger", trigger, "Name", "Watch");
            var id = Read((bl, dc) => bl.ReadNotificationsByCredentialObject(dc, entryId)).Single().Id;

            var admin = Submit("Admin/NotificationTrigger", "WebClient/Notification/Update", "Id", id.ToString(), "credentialObjectId", entryId.ToString(), "ChosenTrigger", trigger, "Name", "Watch closely");
            Assert.Equal("{\"status\":\"success\"}", admin.Page);
            Assert.Equal("Watch closely", Read((bl, dc) => bl.ReadNotification(dc, id)).Name);
        }

        /// <summary>
        /// This has Read's delegate shape; the business layer argument is not needed.
        /// </summary>
        private static UserSettings Settings(IBelriZoBusinessLayer bl, BelriZoDataContext dc) => Service.Get<ISettingsBusinessLayer>().ReadUserSettings(dc);

        private Browser SignedIn()
        {
            var browser = new Browser(_site);
            // The sign-in page is loaded first for its anti-forgery token.
            browser.Get("Account/SignIn");
            browser.Post("Account/SignIn", "UserName", "admin", "Password", "admin");
            return browser;
        }

        private Browser Save(string page, params string[] fields) => Submit(page, page, fields);

        /// <summary>The administrator opens the page and posts a form to the action; no error is shown after.</summary>
        private Browser Submit(string page, string action, params string[] fields)
        {
            var admin = SignedIn();
            admin.Get(page);
            admin.Post(action, fields);
            Assert.Contains(admin.Status, new[] { HttpStatusCode.Found, HttpStatusCode.OK });
            // After a redirect, the page it leads to is fetched and checked, because an error
            // alert would be shown there.
            Assert.DoesNotContain("alert-error", admin.Status == HttpStatusCode.Found ? admin.Get(admin.Location) : admin.Page);
            return admin;
        }

        /// <summary>A read of the business layer on the site's database, as the administrator.</summary>
        private T Read<T>(Func<IBelriZoBusinessLayer, BelriZoDataContext, T> read)
        {
            // Pooling is off, as in TestSite.Execute, so connections close when they are released.
            _engine = _engine ?? BelriZoDatabase.Initialize(new ConnectionInfo("PostgreSQL", _site.ConnectionString + ";Pooling=false"));
            BelriZoDataContext admin;
            using (var scope = new DataScope(RepoSource.New()))
            {
                var user = scope.Repository.Linq<IUser>().Single(u => u.UserName == "admin");
                // Each read gets a new session id, as the administrator from 127.0.0.1.
                admin = new BelriZoDataContext(user.Id, user.UserName, "127.0.0.1", Guid.NewGuid().ToString(), AuditSessionType.Unknown);
            }
            return read(Service.Get<IBelriZoBusinessLayer>(), admin);
        }
    }
}
