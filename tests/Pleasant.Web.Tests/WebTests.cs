using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Web.VisitorTracker;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pleasant.Web.Tests
{
    /// <summary>Answers /Pleasant.Web.Tests.EchoHandler.ashx?text=... with the text.</summary>
    public class EchoHandler : ISubHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.Write("echo:" + context.Request.QueryString["text"]);
        }
    }

    public class WebTests
    {
        /// <summary>The test domain stands as the site's application, as System.Web's hosting makes it.</summary>
        static WebTests()
        {
            // Touches the library assembly so it is loaded into the domain before Initialize runs.
            typeof(FootPrint).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
            // System.Web reads these domain values as the application's virtual and physical
            // paths, which lets HttpContext be built outside a hosted site.
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>A request of the site with a session, made current as for a page.</summary>
        private static StringWriter Request(string path, string query = "", string referrer = null)
        {
            var output = new StringWriter();
            var context = new HttpContext(new HttpRequest("", "http://site.test" + path, query), new HttpResponse(output));
            // Gives the context a session, which the tracker below is stored in.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s1", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // SearchTerms is called with no context, so it works from this one.
            HttpContext.Current = context;
            var tracker = new SessionTracker();
            if (referrer != null)
                tracker.SetSessionReferrer(new Uri(referrer));
            // The tracker is stored under this session key, with the referrer whose query the
            // search terms come from.
            context.Session["Tracker"] = tracker;
            return output;
        }

        [Fact]
        public void Query_items_are_read_added_replaced_and_removed_in_absolute_urls()
        {
            Assert.Equal("2", UriHelper.GetQueryValue("http://site.test/p?a=1&b=2", "b"));
            // A relative URL yields no value.
            Assert.Null(UriHelper.GetQueryValue("/relative?b=2", "b"));
            // Removing an item rebuilds the URL with an explicit port, here 80. When the key is
            // absent, the URL is left as it was.
            Assert.Equal("http://site.test:80/p?a=1", UriHelper.RemoveQueryItem("http://site.test/p?a=1&b=2", "b"));
            Assert.Equal("http://site.test/p?a=1", UriHelper.RemoveQueryItem("http://site.test/p?a=1", "b"));
            // All existing values of the key give way to the one new value, and other items keep
            // their encoding.
            Assert.Equal("http://site.test:80/p?a=3&c=x+y", UriHelper.AddQueryItem("http://site.test/p?a=1&a=2&c=x+y", "a", "3"));
            // A blank value is refused.
            Assert.Throws<ArgumentNullException>(() => UriHelper.AddQueryItem("http://site.test/p", "a", " "));
        }

        [Fact]
        public void Search_terms_come_from_the_q_of_the_session_referrer_and_pick_the_first_matching_result()
        {
            Request("/landing", referrer: "https://www.google.test/search?q=Password+Manager+teams");
            // The "+" characters in q decode to spaces.
            Assert.Equal("Password Manager teams", SearchTerms.SearchedString);
            // Contains matches a whole term, ignoring case: "manager" matches, and "team" does not
            // match "teams".
            Assert.True(SearchTerms.Contains("manager"));
            Assert.False(SearchTerms.Contains("team"));
            // ContainsTerm takes a pattern.
            Assert.True(SearchTerms.ContainsTerm("teams?"));
            // Pairs of term and result follow the default, and the first match wins: "vault" fails
            // and "teams?" matches.
            Assert.Equal("For teams", SearchTerms.ConditionalTerm("Default", "vault", "For vaults", "teams?", "For teams"));
            Assert.False(SearchTerms.VisibleTerms("vault", "safe"));
            // Arguments that do not form term and result pairs throw.
            Assert.Throws<Exception>(() => SearchTerms.ConditionalTerm("Default", "odd"));

            Request("/landing", referrer: "https://www.google.test/search?q=supercalifragilisticexpialidocious");
            // When a search matches no term, the default and the results are shown in braces.
            Assert.Equal("{Default/For vaults}", SearchTerms.ConditionalTerm("Default", "vault", "For vaults"));

            Request("/landing");
            Assert.Null(SearchTerms.SearchedString);
            // With no referrer there is no search, so only the plain default is returned.
            Assert.Equal("Default", SearchTerms.ConditionalTerm("Default", "vault", "For vaults"));
        }

        [Fact]
        public void The_generic_handler_runs_the_registered_sub_handler_named_by_the_ashx_file()
        {
            GenericHandler.Register(typeof(EchoHandler));
            // A type that is not a sub handler is refused.
            Assert.Throws<ArgumentException>(() => GenericHandler.Register(typeof(string)));
            // The file name, without ".ashx", is the sub handler's full type name.
            var output = Request("/Pleasant.Web.Tests.EchoHandler.ashx", "text=hi");
            new GenericHandler().ProcessRequest(HttpContext.Current);
            // Flush pushes the buffered response into the StringWriter.
            HttpContext.Current.Response.Flush();
            Assert.Equal("echo:hi", output.ToString());

            output = Request("/Unknown.ashx", "text=hi");
            new GenericHandler().ProcessRequest(HttpContext.Current);
            HttpContext.Current.Response.Flush();
            // An unregistered name writes nothing.
            Assert.Equal("", output.ToString());
        }

        [Fact]
        public void A_footprint_is_stored_and_read_back_with_its_urls()
        {
            var server = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
                ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";
            var name = "web_" + Guid.NewGuid().ToString("N");
            using (var admin = Database.Create("PostgreSQL", server + ";Pooling=false"))
                admin.CreateDatabase(name);
            var connection = new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(server, "Database", name) + ";Pooling=false");
            using (var engine = new DatabaseEngine(c => c.ConnectTo(connection).WithModelAndStructure(new VisitorTrackerDatabaseStructure()).AsDefaultEngine()))
            {
                engine.Initialize();
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var footPrint = scope.Repository.New<IFootPrint>();
                    footPrint.Url = "http://site.test/p?a=1";
                    footPrint.ReferrerUrl = "https://www.google.test/search?q=x";
                    footPrint.StatusCode = 404;
                    footPrint.TimeElapsed = TimeSpan.FromMilliseconds(1500);
                    footPrint.TimeStamp = DateTimeOffset.UtcNow;
                    scope.Repository.CreateAndFlush(footPrint);
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var footPrint = scope.Repository.Linq<IFootPrint>().Single(f => f.StatusCode == 404);
                    // Uri and ReferrerUri are parsed from the stored strings.
                    Assert.Equal(new[] { "/p", "www.google.test" }, new[] { footPrint.Uri.AbsolutePath, footPrint.ReferrerUri.Host });
                    Assert.Equal(TimeSpan.FromMilliseconds(1500), footPrint.TimeElapsed);
                }
            }
        }
    }
}
