using System;
using System.Configuration;
using System.Linq;
using System.Security.Claims;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Routing;
using MelveTec;
using MelveTec.LimitTracking;
using SelviTia.Support;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.Config;
using Pleasant.Web.Mvc.ControllerBases;
using Pleasant.Web.Mvc.ViewModel;

// What the test site adds to the framework, in the site's own domain: its database, its controllers, and a sign-in.
namespace Pleasant.Web.Mvc.Tests
{
    public class TestSiteModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // Routes the controllers declared in this assembly.
            typeMappings.RegisterModuleControllers(this);
            // Serves this assembly's embedded resources, such as the stylesheet under Erc.
            typeMappings.Register<IEmbeddedResourceAssembly>(x => new EmbeddedResourceAssembly("Pleasant.Web.Mvc.Tests"));
            typeMappings.Register<IMelveTecMvcConfigFactory>(x => new SimpleMelveTecMvcConfig(
                c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, ConfigurationManager.AppSettings["testDatabase"])
                    .WithModelAndStructure(new LimitTrackingStructure()).AsDefaultEngine(),
                AddRemainings));
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        /// <summary>
        /// Runs as the engine starts. Five of the six keys start with "k", and the unsorted insert
        /// order means the grid's order comes only from its sort.
        /// </summary>
        private static void AddRemainings(DatabaseEngine engine)
        {
            using (var scope = new DataScope(RepoSource.New()))
            {
                foreach (var key in new[] { "k1", "k4", "other", "k2", "k5", "k3" })
                {
                    var remaining = scope.Repository.New<ILimitRemaining>();
                    remaining.Key = key;
                    // Consumed is the key length: 2 for every "k" key and 5 for "other".
                    remaining.Consumed = key.Length;
                    scope.Repository.CreateAndFlush(remaining);
                }
            }
        }
    }

    public class LimitTrackingStructure : ModelDatabaseStructure
    {
        public override long Version => 1;
        public override long MinCompatibleVersion => 1;
        public override ModelInformation GetModelInformation() => LimitTrackingModelHelper.GetModelInfo();
    }

    /// <summary>Signs in the user named in the X-Test-User header, with the permissions of X-Test-Permissions.</summary>
    public class TestSignInModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (sender, e) =>
            {
                var request = application.Context.Request;
                // Without the header the request stays anonymous, which gives the 401 cases.
                if (request.Headers["X-Test-User"] == null)
                    return;
                // Permissions are comma-separated, and empty entries are dropped, so "" gives no
                // permission claims.
                var claims = (request.Headers["X-Test-Permissions"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => new Claim("http://schemas.priretia.com/ws/2014/12/identity/claims/permission", p))
                    .Concat(new[] { new Claim(ClaimTypes.Name, request.Headers["X-Test-User"]) });
                // A non-empty authentication type makes the identity authenticated.
                application.Context.User = new ClaimsPrincipal(new ClaimsIdentity(claims, "Test"));
            };
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Matches the permission sent for the user who is let in.
    /// </summary>
    [Permission("5B3F0D62-8C1E-4A5B-9E47-2F6D1C3A9B80")]
    public class SecretController : PleasantController
    {
        [Route("test/secret")]
        public ActionResult Index() => Content("secret");
    }

    /// <summary>
    /// No permission attribute: only signed-in users pass.
    /// </summary>
    public class OpenController : PleasantController
    {
        [Route("test/open")]
        public ActionResult Index() => Content("open");
    }

    [PermitAllUsers]
    public class AlertController : PleasantController
    {
        [Route("test/alert/send")]
        public ActionResult Send()
        {
            AlertMessenger.Success("Saved", "The record is saved");
            return RedirectToAction("Show");
        }

        [Route("test/alert/show")]
        public ActionResult Show() => Json(HttpContext.MvcAlertMessenger().RetrieveMessages(), JsonRequestBehavior.AllowGet);
    }

    public class VMRemaining : VMBase<VMRemaining, ILimitRemaining>
    {
        private ModelMap IdMap;
        private ModelMap KeyMap;
        private ModelMap ConsumedMap;

        public VMRemaining() : base(false)
        {
            IdMap = ModelMap(m => m.Id);
            KeyMap = ModelMap(m => m.Key);
            ConsumedMap = ModelMap(m => m.Consumed);
        }

        public string Key { get; set; }

        public int Consumed { get; set; }
    }

    /// <summary>
    /// With the prefix, the grid's Read action answers at test/grid/Read.
    /// </summary>
    [PermitAllUsers, RoutePrefix("test/grid"), OverrideableRoute("{action}")]
    public class RemainingGridController : KendoGridController<VMRemaining, ILimitRemaining>
    {
    }
}
