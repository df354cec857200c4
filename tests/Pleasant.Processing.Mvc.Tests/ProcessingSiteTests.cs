using System;
using System.Configuration;
using System.Net;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.Tests.Web;
using Pleasant.Web.Mvc.Config;
using Xunit;

namespace Pleasant.Processing.Mvc.Tests
{
    /// <summary>The site's database with the stored triggers, and an action that the site offers.</summary>
    public class ProcessingSiteModule : ITypeMappingModule
    {
        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            // The site's database is SQLite, at the path in the testDatabase app setting, with the
            // processing model's structure.
            typeMappings.Register<IMelveTecMvcConfigFactory>(x => new SimpleMelveTecMvcConfig(
                c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, ConfigurationManager.AppSettings["testDatabase"])
                    .WithModelAndStructure(new SiteStructure(ProcessingModelHelper.GetModelInfo())).AsDefaultEngine()));
            // Registering the processor is what makes the schedule form offer "Add Stamp".
            typeMappings.RegisterProcessor<StampProcessor>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }
    }

    /// <summary>
    /// Accepts only null input and yields nothing, so it can be the one step after a scheduled
    /// trigger.
    /// </summary>
    public class StampProcessor : Processor
    {
        public override string Name => "Stamp";
        public override string Description => "Marks the run";
        public override bool Accepts(Type type) => AcceptsNull(type);
        public override Type YieldsFor(Type input) => null;
        public override IEnumerableDataSourceFactory Execute(IEnumerableDataSourceFactory dataSourceFactory) => null;
    }

    public class ProcessingSiteTests : IClassFixture<SiteHost>
    {
        private const string Admin = AdministerProcessorsPermission.Id;
        private readonly SiteHost _site;

        public ProcessingSiteTests(SiteHost site)
        {
            _site = site;
        }

        [Fact]
        public void A_scheduled_action_built_in_its_form_runs_now_and_its_execution_history_lists_the_run_an_unknown_one_is_reported()
        {
            var page = _site.Body("Processing/Scheduled", user: "ann", permissions: Admin);
            // Keeps the full type name up to the first comma and adds the simple assembly name,
            // leaving out version, culture and key; this is the value the AddAction field takes.
            var stamp = typeof(StampProcessor).AssemblyQualifiedName.Split(',')[0] + ", " + typeof(StampProcessor).Assembly.GetName().Name;
            Assert.Contains("Add Stamp", page);

            // Adding an action saves the trigger and shows the form again with the action; saving goes back to the list.
            page = _site.Body("Processing/Scheduled", "Id=" + Guid.Empty + "&Version=0&Name=nightly&Enabled=true&Enabled=false&CronExpression=0+30+4+*+*+%3F" +
                "&AddAction=" + Uri.EscapeDataString(stamp) + "&__RequestVerificationToken=" + SiteHost.Value(page), "ann", Admin);
            // The Id comes back escaped in the form field, so it is unescaped before it is used in
            // URLs.
            var id = Uri.UnescapeDataString(SiteHost.Value(page, "Id"));
            // Enabled=true followed by Enabled=false posts the way a ticked MVC checkbox does with
            // its hidden field. Version and the step's fields are copied from the form shown
            // again, so the save matches the stored trigger.
            var form = "Id=" + id + "&Version=" + SiteHost.Value(page, "Version") + "&Name=nightly&Enabled=true&Enabled=false&CronExpression=0+30+4+*+*+%3F" +
                "&Processors[0].Id=" + SiteHost.Value(page, "Processors[0].Id") + "&Processors[0].Version=0&Processors[0].ProcessorType=" + SiteHost.Value(page, "Processors[0].ProcessorType") +
                "&__RequestVerificationToken=" + SiteHost.Value(page);
            var saved = _site.Send("Processing/Scheduled", form, "ann", Admin);
            // A successful save answers with a redirect to the list, not with a page.
            Assert.Equal(HttpStatusCode.Found, saved.StatusCode);
            Assert.EndsWith("/Processing", saved.Headers["Location"]);

            page = _site.Body("Processing/Scheduled/" + id, user: "ann", permissions: Admin);
            // RunNow is a POST and needs the antiforgery token from a page.
            var run = _site.Body("Processing/RunNow/" + id, "__RequestVerificationToken=" + SiteHost.Value(page), "ann", Admin);
            Assert.Contains("Stamp: done", run);
            // A new random Guid matches no stored action.
            Assert.Contains("Action not Found", _site.Body("Processing/RunNow/" + Guid.NewGuid(), "__RequestVerificationToken=" + SiteHost.Value(page), "ann", Admin));
            var history = _site.Body("Processing/ExecutionHistory/" + id, user: "ann", permissions: Admin);
            Assert.Contains("Execution History: nightly", history);
            Assert.Contains("Stamp: done", history);
        }
    }
}
