using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using BelriZo.WindowsService;
using MelveTec;
using Newtonsoft.Json.Linq;
using Pleasant.DependencyInjection;
using Pleasant.Tests.Web;
using Pleasant.VirtualFileSystem;
using Pleasant.Web.Mvc.Config;
using Xunit;

namespace Pleasant.Templating.Mvc.Tests
{
    public class NoticeLayout : ITemplateLayout
    {
        public string Name => "Notice";
        public string Description => "A title and a body";
        /// <summary>
        /// One part only, so a template of this layout holds just the title.
        /// </summary>
        public IEnumerable<ITemplatePart> Parts => new ITemplatePart[] { new TitlePart() };
    }

    public class TitlePart : TextContentPart
    {
        public TitlePart() : base(100, false) { }
        public override string Name => "Title";
        public override string Description => "The title";
    }

    public class NoticeData : SimpleTemplateData<string>
    {
        public override string Name => "Notice data";
        public override string Description => "A user name";
    }

    public class NoticeRenderer : TemplateRenderer<NoticeLayout, string>
    {
        public NoticeRenderer(ITemplateEngine engine) : base(engine) { }
        /// <summary>
        /// The rendered output is the title part alone.
        /// </summary>
        protected override string Build(RenderedTemplate renderedTemplate, object viewModel) => renderedTemplate.Part<TitlePart>();
    }

    /// <summary>The site's database with the templates, the file system and the stored triggers (for the processing part that templating joins), a layout of the site and a saved template.</summary>
    public class TemplatingSiteModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // The second delegate saves the one template that the grid test expects to find.
            typeMappings.Register<IMelveTecMvcConfigFactory>(x => new SimpleMelveTecMvcConfig(
                c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, ConfigurationManager.AppSettings["testDatabase"])
                    .WithModelAndStructure(new SiteStructure(TemplatingModelHelper.GetModelInfo(), VirtualFileSystemModelHelper.GetModelInfo(), Pleasant.Processing.ProcessingModelHelper.GetModelInfo())).AsDefaultEngine(),
                engine =>
                {
                    var repository = Service.Get<ITemplateRepository>();
                    var template = repository.New(typeof(NoticeLayout), typeof(NoticeData));
                    template.Name = "Greeting";
                    // The data is a string, so {{ data }} is the user name itself.
                    template[typeof(TitlePart)] = "Hello {{ data }}";
                    repository.Save(template);
                }));
            typeMappings.RegisterLayoutAndRenderer<NoticeLayout, NoticeRenderer, string>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    public class TemplatingSiteTests : IClassFixture<SiteHost>
    {
        private const string Admin = AdministerTemplatesPermission.Id;
        private readonly SiteHost _site;

        public TemplatingSiteTests(SiteHost site)
        {
            _site = site;
        }

        [Fact]
        public void The_template_grid_lists_templates_with_their_layout_and_data_deletes_one_and_refuses_changes()
        {
            // Single: the grid must hold just the Greeting template saved by the module.
            var row = (JObject)JObject.Parse(_site.Body("Templating/TemplateGrid/Read", "page=1&pageSize=10", "ann", Admin))["Data"].Single();
            // The layout and data are listed by their Name, not their type.
            Assert.Equal(new[] { "Greeting", "Notice", "Notice data" }, new[] { (string)row["Name"], (string)row["LayoutName"], (string)row["DataName"] });

            // The grid refuses changes with a 500 that names TemplateController.
            var refused = _site.Send("Templating/TemplateGrid/Update", "Id=" + row["Id"] + "&Name=Other", "ann", Admin);
            Assert.Equal(HttpStatusCode.InternalServerError, refused.StatusCode);
            Assert.StartsWith("Updates must be done via TemplateController.", SiteHost.Body(refused));

            // Destroy answers with empty JSON, and the grid is then empty.
            Assert.Equal("{}", _site.Body("Templating/TemplateGrid/Destroy", "Id=" + row["Id"], "ann", Admin));
            Assert.Empty(JObject.Parse(_site.Body("Templating/TemplateGrid/Read", "page=1&pageSize=10", "ann", Admin))["Data"]);
        }

        [Fact]
        public void An_image_uploaded_to_the_template_image_browser_is_listed_served_from_the_file_system_and_thumbnailed()
        {
            // An empty path makes the "logos" directory at the root; success gives an empty body.
            Assert.Equal("", _site.Body("Templating/TemplateImageBrowser/Create", "path=&Name=logos&EntryType=Directory", "ann"));
            byte[] png;
            // 200 by 100, so the 80 by 40 thumbnail below keeps the 2:1 ratio.
            using (var image = new Bitmap(200, 100))
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            // HttpClient's handler trusts the web server's own certificate itself.
            using (var client = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                certificate.Subject == "CN=" + CertificateHandler.DefaultCertificateName }))
            using (var form = new MultipartFormDataContent { { new StringContent("logos/"), "path" }, { new ByteArrayContent(png), "file", "logo.png" } })
            {
                // Sends the request as ann, the user of the other calls.
                client.DefaultRequestHeaders.Add("X-Test-User", "ann");
                // The "path" field puts the file in logos/.
                Assert.True(client.PostAsync(_site.Url + "Templating/TemplateImageBrowser/Upload", form).Result.IsSuccessStatusCode);
            }

            // The one entry gives the uploaded file's name and its size in bytes.
            var entry = JArray.Parse(_site.Body("Templating/TemplateImageBrowser/Read", "path=logos/", "ann")).Single();
            Assert.Equal("logo.png", (string)entry["Name"]);
            Assert.Equal(png.Length, (int)entry["Size"]);
            // Image returns a path relative to the site under Vfs/Templating, which serves the
            // same bytes.
            var url = _site.Body("Templating/TemplateImageBrowser/Image", "path=logos/logo.png", "ann");
            Assert.Equal("Vfs/Templating/logos/logo.png", url);
            using (var served = new WebClient())
                Assert.Equal(png, served.DownloadData(_site.Url + url));
            // The thumbnail stays a PNG, scaled from 200 by 100 to 80 by 40.
            var thumbnail = _site.Send("Templating/TemplateImageBrowser/Thumbnail", "path=logos/logo.png", "ann");
            Assert.Equal("image/png", thumbnail.ContentType);
            using (var image = Image.FromStream(thumbnail.GetResponseStream()))
                Assert.Equal(new Size(80, 40), image.Size);

            // A path reaching above the browser's root is forbidden.
            Assert.Equal(HttpStatusCode.Forbidden, _site.Send("Templating/TemplateImageBrowser/Read", "path=../", "ann").StatusCode);
        }
    }
}
