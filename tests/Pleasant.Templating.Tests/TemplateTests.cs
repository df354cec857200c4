using System;
using System.Linq;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pleasant.Templating.Tests
{
    /// <summary>
    /// Two parts in this order: a plain-text title and an HTML body. NoticeRenderer reads each one
    /// by its type.
    /// </summary>
    public class NoticeLayout : ITemplateLayout
    {
        public string Name => "Notice";
        public string Description => "A title and a body";
        public System.Collections.Generic.IEnumerable<ITemplatePart> Parts => new ITemplatePart[] { new TitlePart(), new BodyPart() };
    }

    public class TitlePart : TextContentPart
    {
        public TitlePart() : base(100, false) { }
        public override string Name => "Title";
        public override string Description => "The title";
    }

    public class BodyPart : HtmlContentPart
    {
        public override string Name => "Body";
        public override string Description => "The body";
    }

    public class Notice
    {
        public string User { get; set; }
        public int Count { get; set; }
    }

    public class NoticeData : SimpleTemplateData<Notice>
    {
        public override string Name => "Notice data";
        public override string Description => "A user and a count";
    }

    public class NoticeRenderer : TemplateRenderer<NoticeLayout, string>
    {
        public NoticeRenderer(ITemplateEngine engine) : base(engine) { }

        protected override string Build(RenderedTemplate renderedTemplate, object viewModel)
        {
            // Joins the two parts with "|", so a rendered notice reads "Hello ann|3 new", and
            // "Hello bob|" when the body is empty.
            return renderedTemplate.Part<TitlePart>() + "|" + renderedTemplate.Part<BodyPart>();
        }
    }

    /// <summary>The program's container with the templating module and the notice renderer.</summary>
    public class TemplatingTestModule : ITypeMappingModule
    {
        /// <summary>
        /// A database server named in the environment takes precedence over the local default. Its
        /// role must be allowed to create databases, because every engine gets a new one.
        /// </summary>
        public static readonly string Server = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
            ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";

        /// <summary>
        /// Runs once, before Server or Engine is first used, so the container is initialized a
        /// single time for the whole test run.
        /// </summary>
        static TemplatingTestModule()
        {
            // Loads the templating assembly's types before the container is initialized.
            typeof(DbTemplateRepository).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        public TypeMappingModuleLevel Level => new ApplicationModuleLevel();

        public void Build(TypeMappingCollection typeMappings)
        {
            typeMappings.RegisterLayoutAndRenderer<NoticeLayout, NoticeRenderer, string>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings)
        {
        }

        public static ConnectionInfo NewDatabase()
        {
            // Every engine gets its own empty database. The "N" format gives 32 hex digits with no
            // dashes, so the name needs no quoting.
            var name = "templating_" + Guid.NewGuid().ToString("N");
            // With pooling off, disposing the admin connection closes it instead of keeping it
            // open in a pool.
            using (var admin = Database.Create("PostgreSQL", Server + ";Pooling=false"))
            {
                admin.CreateDatabase(name);
            }
            // The same server string, with only its Database entry replaced by the new name.
            return new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(Server, "Database", name) + ";Pooling=false");
        }

        /// <summary>An engine with the templating model on a new PostgreSQL database.</summary>
        public static DatabaseEngine Engine()
        {
            var connection = NewDatabase();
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

    public class TemplateTests
    {
        public TemplateTests()
        {
            // Reading the static field runs the module's static constructor. Tests that never call
            // Engine, such as the sample test, still get an initialized container.
            TemplatingTestModule.Server.GetHashCode();
        }

        [Fact]
        public void A_saved_template_once_active_is_loaded_for_its_layout_and_data_and_rendered_with_the_data()
        {
            using (TemplatingTestModule.Engine())
            {
                var repository = Service.Get<ITemplateRepository>();
                var template = repository.New(typeof(NoticeLayout), typeof(NoticeData));
                template.Name = "Greeting";
                // The title reads data.user and the body reads data.Count. The expected output
                // shows that both names resolve.
                template[typeof(TitlePart)] = "Hello {{ data.user }}";
                template[typeof(BodyPart)] = "{% if data.Count > 1 %}{{ data.Count }} new{% endif %}";
                repository.Save(template);

                // Until one is active, the layout's unsaved default stands in.
                var fallback = repository.Load(typeof(NoticeLayout), typeof(NoticeData));
                // An empty Id marks the layout's default, which was never saved.
                Assert.Equal(Guid.Empty, fallback.Id);
                Assert.Equal("Default Notice for Notice data", fallback.Name);

                repository.SetActive(template.Id);
                var loaded = repository.Load(typeof(NoticeLayout), typeof(NoticeData));
                Assert.Equal(template.Id, loaded.Id);
                var renderer = Service.Get<ITemplateRenderer<NoticeLayout, string>>();
                // Count 3 passes the "> 1" test, so the body becomes "3 new".
                Assert.Equal("Hello ann|3 new", renderer.Build(loaded, new Notice { User = "ann", Count = 3 }));
                // Count 1 fails it, so the body is empty and the title stands alone.
                Assert.Equal("Hello bob|", renderer.Build(loaded, new Notice { User = "bob", Count = 1 }));

                // Saving another active template for the pair deactivates the first.
                var second = repository.New(typeof(NoticeLayout), typeof(NoticeData));
                second.Name = "Short";
                second[typeof(TitlePart)] = "Hi";
                second.Active = true;
                repository.Save(second);
                // Only the second template stays active.
                Assert.Equal(new[] { "Short" }, repository.List().ToList().Where(t => t.Active).Select(t => t.Name));

                repository.Delete(second.Id);
                // Deleting the active template leaves the first one, which is now inactive, as the
                // only one.
                Assert.Equal(new[] { "Greeting" }, repository.List().ToList().Select(t => t.Name));
            }
        }

        [Fact]
        public void A_new_template_has_no_layout_until_one_is_chosen()
        {
            var template = new Template();
            Assert.Null(template.LayoutType);
            Assert.Null(template.TemplateLayout);
            template.LayoutType = typeof(NoticeLayout);
            Assert.Equal("Notice", template.TemplateLayout.Name);
        }

        [Fact]
        public void A_sample_renders_with_the_data_type_sample()
        {
            var engine = Service.Get<ITemplateEngine>();
            // "Sample User" comes from the sample supplied by the data type, not from this test.
            Assert.Equal("Dear Sample User", engine.RenderSample<NoticeData>("Dear {{ data.User }}"));
            // A malformed tag raises the template library's syntax exception and does not render
            // to an empty string.
            Assert.Throws<DotLiquid.Exceptions.SyntaxException>(() => engine.RenderSample<NoticeData>("{% if %}"));
        }
    
        [Fact]
        public void MigratorV3_renames_the_type_columns_and_strips_versions_from_the_type_names()
        {
            using (var db = Database.Create(TemplatingTestModule.NewDatabase()))
            {
                var table = new MetaTableName(null, "Template");
                // DataType accepts nulls, and the inserted row leaves it null, so the migrator has
                // to carry a null through.
                db.CreateTable(new MetaTable(table) { Columns = { new MetaColumn("Id", MetaColumnType.Guid), new MetaColumn("LayoutType", MetaColumnType.String255), new MetaColumn("DataType", MetaColumnType.String255, true) } });
                using (var command = db.CreateCommand())
                {
                    // A full assembly-qualified name: version, culture and public key token follow
                    // the type and assembly.
                    command.CommandText = "insert into " + db.QuoteTable(table) + " values (" + command.Parameter(Guid.NewGuid()) + ", "
                        + command.Parameter("A.Layout, A, Version=1.2.3.4, Culture=neutral, PublicKeyToken=abc") + ", " + command.Parameter(DBNull.Value) + ")";
                    command.ExecuteNonQuery();
                }

                new Migration.MigratorV3(db).Update();

                // The columns keep their order and change only their names.
                Assert.Equal(new[] { "Id", "LayoutTypeString", "DataTypeString" }, db.GetColumnNames(table));
                using (var command = db.CreateCommand())
                {
                    command.CommandText = "select " + db.QuoteColumn("LayoutTypeString") + " from " + db.QuoteTable(table);
                    // Only the type and assembly name remain.
                    Assert.Equal("A.Layout, A", command.ExecuteScalar());
                }
            }
        }
    }
}
