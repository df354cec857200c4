using System;
using System.Collections.Generic;
using System.Configuration;
using System.Net;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Processing;
using Pleasant.Tests.Web;
using Pleasant.VirtualFileSystem;
using Pleasant.Web.Mvc.Config;
using Xunit;

namespace Pleasant.Templating.Mvc.Tests
{
    /// <summary>
    /// Not an e-mail layout, so it must not be offered in the e-mail step.
    /// </summary>
    public class NoticeLayout : ITemplateLayout
    {
        public string Name => "Notice";
        public string Description => "A text notice";
        public IEnumerable<ITemplatePart> Parts => new ITemplatePart[0];
    }

    public class NoticeRenderer : TemplateRenderer<NoticeLayout, string>
    {
        public NoticeRenderer(ITemplateEngine engine) : base(engine) { }
        /// <summary>
        /// Renders nothing; these tests never send a notice.
        /// </summary>
        protected override string Build(RenderedTemplate renderedTemplate, object viewModel) => "";
    }

    public class ExpiryData : SimpleTemplateData<string>
    {
        public override string Name => "Expiry";
        public override string Description => "The user whose password expires";
    }

    /// <summary>The site's database, its e-mail template action, a data type and a layout that renders no e-mail.</summary>
    public class EmailSiteModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // SQLite database from the testDatabase setting, with the processing, templating and
            // file system models.
            typeMappings.Register<IMelveTecMvcConfigFactory>(x => new SimpleMelveTecMvcConfig(
                c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, ConfigurationManager.AppSettings["testDatabase"])
                    .WithModelAndStructure(new SiteStructure(ProcessingModelHelper.GetModelInfo(), TemplatingModelHelper.GetModelInfo(), VirtualFileSystemModelHelper.GetModelInfo())).AsDefaultEngine()));
            typeMappings.RegisterProcessor<EmailTemplateProcessor>();
            typeMappings.RegisterLayoutAndRenderer<NoticeLayout, NoticeRenderer, string>();
            typeMappings.Register<ITemplateData, ExpiryData>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    public class EmailTemplateStepTests : IClassFixture<SiteHost>
    {
        /// <summary>
        /// The scheduled action pages need this permission.
        /// </summary>
        private const string Admin = Pleasant.Processing.Mvc.AdministerProcessorsPermission.Id;
        private readonly SiteHost _site;

        public EmailTemplateStepTests(SiteHost site)
        {
            _site = site;
        }

        /// <summary>
        /// Type full name plus the assembly's simple name, escaped for a form body.
        /// </summary>
        private static string Name(Type type) => Uri.EscapeDataString(type.FullName + ", " + type.Assembly.GetName().Name);

        [Fact]
        public void An_email_template_step_of_a_scheduled_action_offers_the_email_layouts_and_keeps_the_template_chosen()
        {
            // The first page supplies the anti-forgery token that the post sends back.
            var page = _site.Body("Processing/Scheduled", user: "ann", permissions: Admin);
            // Guid.Empty and Version 0 describe a new action; AddAction returns the page with an
            // e-mail template step added.
            page = _site.Body("Processing/Scheduled", "Id=" + Guid.Empty + "&Version=0&Name=expiry&Enabled=false&CronExpression=0+0+6+*+*+%3F" +
                "&AddAction=" + Name(typeof(EmailTemplateProcessor)) + "&__RequestVerificationToken=" + SiteHost.Value(page), "ann", Admin);
            // The e-mail layout and the registered data type are offered, the notice layout not.
            Assert.Contains(">Email</option>", page);
            Assert.DoesNotContain(">Notice</option>", page);
            Assert.Contains(">Expiry</option>", page);

            // The id and step fields read from this page are sent back unchanged in the save.
            var id = SiteHost.Value(page, "Id");
            // Chooses the e-mail layout and ExpiryData; an empty TemplateInstanceId leaves no
            // template instance chosen.
            var saved = _site.Send("Processing/Scheduled", "Id=" + id + "&Version=" + SiteHost.Value(page, "Version") + "&Name=expiry&Enabled=false&CronExpression=0+0+6+*+*+%3F" +
                "&Processors[0].Id=" + SiteHost.Value(page, "Processors[0].Id") + "&Processors[0].Version=0&Processors[0].ProcessorType=" + SiteHost.Value(page, "Processors[0].ProcessorType") +
                "&Processors[0].Parameters.ParametersType=" + SiteHost.Value(page, "Processors[0].Parameters.ParametersType") +
                "&Processors[0].Parameters.TemplateLayoutType=" + Name(typeof(EmailTemplateLayout)) + "&Processors[0].Parameters.TemplateDataType=" + Name(typeof(ExpiryData)) +
                "&Processors[0].Parameters.TemplateInstanceId=&__RequestVerificationToken=" + SiteHost.Value(page), "ann", Admin);
            // A redirect means the action was saved.
            Assert.Equal(HttpStatusCode.Found, saved.StatusCode);

            // Value returns the id escaped, so it is unescaped for the path.
            page = _site.Body("Processing/Scheduled/" + Uri.UnescapeDataString(id), user: "ann", permissions: Admin);
            // Reopening the action shows both choices selected.
            Assert.Contains("selected=\"selected\" value=\"" + Uri.UnescapeDataString(Name(typeof(ExpiryData))) + "\"", page);
            Assert.Contains("selected=\"selected\" value=\"" + Uri.UnescapeDataString(Name(typeof(EmailTemplateLayout))) + "\"", page);
        }
    }
}
