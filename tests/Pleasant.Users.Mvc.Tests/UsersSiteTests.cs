using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Web.Mvc;
using MelveTec;
using Newtonsoft.Json.Linq;
using Pleasant.DependencyInjection;
using Pleasant.Tests.Web;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;
using Pleasant.Web.Mvc.Config;
using SelviTia.Support;
using Xunit;

namespace Pleasant.Users.Mvc.Tests
{
    /// <summary>
    /// The site's database with the users, and the site's start as the users area asks of it: the areas registered,
    /// the master user made, the permissions offered.
    /// </summary>
    public class UsersSiteModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // A SQLite database whose connection string is taken from the testDatabase app
            // setting.
            typeMappings.Register<IMelveTecMvcConfigFactory>(x => new SimpleMelveTecMvcConfig(
                c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, ConfigurationManager.AppSettings["testDatabase"])
                    .WithModelAndStructure(new SiteStructure(new ModelInformation(UsersModelHelper.GetTypes(), new Type[0], UsersModelHelper.GetConcreteTypeMap(), new RelationInfo[0]))).AsDefaultEngine()));
            typeMappings.Register<IMvcModuleActivator, UsersSiteActivator>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    public class UsersSiteActivator : IMvcModuleActivator
    {
        /// <summary>
        /// Starts only after the MelveTec activator, so the default engine exists before users are
        /// created.
        /// </summary>
        public IEnumerable<Type> Dependencies => new[] { typeof(MelveTecMvcActivator) };

        public void PreApplicationStart()
        {
        }

        public void PostApplicationStart()
        {
            // Areas are registered first, then the users module runs, creating the master user.
            AreaRegistration.RegisterAllAreas();
            PleasantUsersMvc.Initialize(new UserOptions { CreateMasterUser = true });
            new PermissionSetupScope(Permissions.List);
        }

        public void ApplicationShutdown()
        {
        }
    }

    /// <summary>
    /// A single SiteHost is shared by all tests in this class.
    /// </summary>
    public class UsersSiteTests : IClassFixture<SiteHost>
    {
        private readonly SiteHost _site;

        public UsersSiteTests(SiteHost site)
        {
            _site = site;
        }

        [Fact]
        public void An_administrator_adds_a_user_who_is_listed_and_who_may_not_administer_users()
        {
            Assert.Contains("<h1>New User</h1>", _site.Body("Users/Home/NewUser", user: "admin"));
            // Usernames clash regardless of case: ADMIN is refused because admin exists.
            Assert.Contains("The provider username is already taken.", _site.Body("Users/Home/NewUser", "Username=ADMIN&Password=pw&PasswordConfirmation=pw", "admin"));

            var added = _site.Send("Users/Home/NewUser", "Username=bob&FullName=Bob+Brown&Password=pw&PasswordConfirmation=pw", "admin");
            Assert.Equal(HttpStatusCode.Found, added.StatusCode);
            // A successful save redirects to the list instead of returning a page.
            Assert.Equal("/Users/Home/List", added.Headers["Location"]);

            // Sorted by username ascending, so admin comes before bob in the checks below.
            var users = JObject.Parse(_site.Body("Users/UsersGrid/Select", "page=1&size=10&orderBy=Username-asc", "admin", ajax: true))["data"];
            Assert.Equal(new[] { "admin", "bob" }, users.Select(u => (string)u["Username"]));
            Assert.Equal("Bob Brown", (string)users[1]["FullName"]);
            // Each role is followed by <br/>.
            Assert.Equal("Administrators<br/>", (string)users[0]["RolesHtml"]);

            // bob has no role, so the users pages refuse him.
            Assert.Equal(HttpStatusCode.Unauthorized, _site.Send("Users/Home/List", user: "bob").StatusCode);
        }
    }
}
