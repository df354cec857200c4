using System.Configuration;
using System.Net;
using System.Text;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Extensions;
using Pleasant.Tests.Web;
using Pleasant.VirtualFileSystem.Mvc;
using Pleasant.Web.Mvc.Config;
using Xunit;

namespace Pleasant.VirtualFileSystem.Mvc.Tests
{
    /// <summary>The site's database with the file system holding a picture, and a site rule that hides "private".</summary>
    public class VfsSiteModule : ITypeMappingModule
    {
        /// <summary>
        /// The seed and the rule below are registered at application level, so the site uses them
        /// when it starts.
        /// </summary>
        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.Register<IMelveTecMvcConfigFactory>(x => new SimpleMelveTecMvcConfig(
                c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, ConfigurationManager.AppSettings["testDatabase"])
                    .WithModelAndStructure(new SiteStructure(VirtualFileSystemModelHelper.GetModelInfo())).AsDefaultEngine(),
                engine =>
                {
                    // The seed runs as the engine starts, so these files exist before the first
                    // request.
                    Vfs.CreateDirectory("/site");
                    Vfs.CreateDirectory("/private");
                    Vfs.WriteFile("/site/logo.png", Encoding.ASCII.GetBytes("picture"));
                    Vfs.SetMimeType("/site/logo.png", "image/png");
                    // This file exists, so the 404 the test gets for it comes from the rule below
                    // and not from a missing file.
                    Vfs.WriteFile("/private/key.txt", Encoding.ASCII.GetBytes("secret"));
                }));
            // A denied file answers 404, the same as a missing one, as the last two asserts of the
            // test show.
            typeMappings.Register<IVfsAuthorizeHandler>(x => SimpleVfsAuthorizeHandler.DenyStartWith("private"));
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    public class VfsSiteTests : IClassFixture<SiteHost>
    {
        private readonly SiteHost _site;

        public VfsSiteTests(SiteHost site)
        {
            _site = site;
        }

        [Fact]
        public void A_file_is_served_at_its_path_with_its_mime_type_and_a_denied_or_missing_one_is_not_found()
        {
            var response = _site.Send("Vfs/site/logo.png");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("image/png", response.ContentType);
            Assert.Equal("picture", SiteHost.Body(response));

            // The versioned URL that @Html.Vfs() writes names the same file.
            Assert.Equal("picture", _site.Body("Vfs/VfsIgnore638000000000000000/site/logo.png"));

            // Exists but denied.
            Assert.Equal(HttpStatusCode.NotFound, _site.Send("Vfs/private/key.txt").StatusCode);
            // Allowed but missing.
            Assert.Equal(HttpStatusCode.NotFound, _site.Send("Vfs/site/none.png").StatusCode);
        }
    }
}
