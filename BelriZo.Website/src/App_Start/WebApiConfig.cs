using System.Web.Http;
using Pleasant.Web.Mvc.Config;

namespace BelriZo.Website
{
    /// <summary>
    /// The REST API's routes: "api/{controller}/{action}/{id}" (e.g. GET api/ApiVersion3/Credential/{id}), each path
    /// the program's API client (BelriZo.Client) calls under "api/v3/rest", served in its form by RestController, and
    /// a 404 for any other "api/" path; the X-HTTP-Method-Override header is honoured.
    /// </summary>
    public class WebApiConfig : IWebApiConfigProvider
    {
        private const string Rest = "api/v3/rest/";

        public void Register(HttpConfiguration config)
        {
            // The handler runs before routing, so an overridden method is matched against the
            // routes below.
            config.MessageHandlers.Add(new MethodOverrideHandler());

            // Routes match in registration order, so fixed paths such as "credential/sync" are
            // mapped before "credential/{id}". Otherwise "sync" would be taken as an id.
            MapRest(config, "credential/sync", "OfflineSync");
            MapRest(config, "credential/{id}/password", "GetCredentialPassword");
            // With id optional, this route also serves plain "credential".
            MapRest(config, "credential/{id}", "Credential", true);
            MapRest(config, "credentialgroup/root", "GetRootCredentialGroupId");
            MapRest(config, "credentialgroup/{id}", "CredentialGroup", true);
            MapRest(config, "credentialgroupoffline", "GetDatabaseHierarchyOffline");
            MapRest(config, "currentuser/password", "ChangeUserPassword");
            MapRest(config, "configuration/{client}", "GetClientConfiguration");
            MapRest(config, "canuseraddentry/{id}", "CanUserAddEntry");
            MapRest(config, "canuseraddgroup/{id}", "CanUserAddGroup");
            MapRest(config, "about", "GetServerInfo");
            MapRest(config, "search", "Search");
            MapRest(config, "iscommentrequired/{id}", "IsCommentRequired");
            MapRest(config, "isofflineavailable", "IsOfflineAvailable");
            MapRest(config, "GetDaysTillOfflineExpiry", "GetDaysTillOfflineExpiry");

            // ApiNotFound catches every "api/" path the routes above miss, so it must stay last.
            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{action}/{id}", new { id = RouteParameter.Optional });
            config.Routes.MapHttpRoute("ApiNotFound", "api/{*url}", new { controller = "Error", action = "HandleEndpointNotExisting" });
        }

        private static void MapRest(HttpConfiguration config, string path, string action, bool idOptional = false)
        {
            // Route names must be unique, so each path is mapped once. The cast lets both
            // anonymous types share one expression.
            config.Routes.MapHttpRoute("Rest_" + path, Rest + path, idOptional
                ? (object)new { controller = "Rest", action, id = RouteParameter.Optional }
                : new { controller = "Rest", action });
        }
    }
}
