using System;
using System.Linq;
using System.Text;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.IO;
using Pleasant.Net.Mail.Tests;
using Pleasant.Processing;
using SelviTia.Support;
using Xunit;

namespace Pleasant.Templating.Email.Tests
{
    public class Notice
    {
        public string User { get; set; }
        public string Email { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// May be null; bob's notice has no report.
        /// </summary>
        public FileWrapper Report { get; set; }
    }

    public class NoticeData : SimpleTemplateData<Notice>
    {
        public override string Name => "Notice data";
        public override string Description => "A user, an address, a count and a report";
    }

    /// <summary>The program's container; the e-mail processor registered as a product registers its processors.</summary>
    public class EmailTestModule : ITypeMappingModule
    {
        /// <summary>
        /// The environment variable overrides the local default server.
        /// </summary>
        public static readonly string Server = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        static EmailTestModule()
        {
            // Loads both assemblies before the container is built below.
            typeof(EmailTemplateProcessor).Assembly.GetTypes();
            typeof(Pleasant.Net.Mail.IPrimaryMailSender).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.RegisterProcessor<EmailTemplateProcessor>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        /// <summary>An engine with the templating model on a new PostgreSQL database.</summary>
        public static DatabaseEngine Engine()
        {
            var name = "email_" + Guid.NewGuid().ToString("N");
            // Pooling is off so that disposing the admin connection closes it.
            using (var admin = Database.Create("PostgreSQL", Server + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            // Pooling is off on the engine's connection as well.
            var connection = new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(Server, "Database", name) + ";Pooling=false");
            var engine = new DatabaseEngine(c => c.ConnectTo(connection).WithModelAndStructure(new Structure()).RegisterEngine(true));
            engine.Initialize();
            return engine;
        }

        private class Structure : ModelDatabaseStructure
        {
            public override long Version => 1;
            public override long MinCompatibleVersion => 1;
            public override ModelInformation GetModelInformation() => TemplatingModelHelper.GetModelInfo();
        }
    }

    public class EmailTests
    {
        [Fact]
        public void The_processor_sends_one_email_per_data_item_that_the_template_lets_through_with_its_attachment()
        {
            // The server is disposed before the engine, in reverse order of the usings.
            using (EmailTestModule.Engine())
            using (var server = new LoopbackSmtpServer(2527))
            {
                var repository = Service.Get<ITemplateRepository>();
                var template = repository.New(typeof(EmailTemplateLayout), typeof(NoticeData));
                template.Name = "Notice mail";
                template.Active = true;
                // Each part is a template over one data item; the recipient comes from data.Email.
                template[typeof(EmailToListContentPart)] = "{{ data.Email }}";
                template[typeof(EmailSubjectContentPart)] = "Hello {{ data.User }}";
                template[typeof(EmailTextBodyContentPart)] = "{{ data.Count }} new";
                template[typeof(EmailHtmlBodyContentPart)] = "<p>{{ data.Count }} new</p>";
                // Only ann's notice has a report, so only her mail has an attachment.
                template[typeof(EmailAttachmentContentPart)] = "{{ data.Report }}";
                // This part decides whether a mail is sent: bob's Count of 0 renders "false" and
                // he gets none.
                template[typeof(EmailRenderPart)] = "{% if data.Count > 0 %}true{% else %}false{% endif %}";
                repository.Save(template);

                var report = new FileWrapper("report.txt", Encoding.ASCII.GetBytes("report body"), "text/plain");
                Service.Get<EmailTemplateProcessor>().Execute(new TemplateProcessorParameters(typeof(EmailTemplateLayout), typeof(NoticeData)),
                    new SimpleEnumerableDataSourceFactory<Notice>(new[]
                    {
                        new Notice { User = "ann", Email = "ann@mail.test", Count = 2, Report = report },
                        new Notice { User = "bob", Email = "bob@mail.test", Count = 0 },
                        new Notice { User = "cid", Email = "cid@mail.test", Count = 1 },
                    }));

                // Only ann and cid are mailed, in data order.
                Assert.Equal(new[] { "RCPT TO:<ann@mail.test>", "RCPT TO:<cid@mail.test>" }, server.Commands.Where(c => c.StartsWith("RCPT")));
                // The first message is ann's: her subject, HTML body and attachment.
                var first = server.Messages.First();
                Assert.Contains("Subject: Hello ann", first);
                Assert.Contains("<p>2 new</p>", first);
                Assert.Contains("report.txt", first);
                // The last message is cid's, who has no report.
                Assert.DoesNotContain("report.txt", server.Messages.Last());
            }
        }
    }
}
