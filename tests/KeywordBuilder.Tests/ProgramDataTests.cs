using System;
using System.IO;
using System.Linq;
using KeywordBuilder.Data;
using MelveTec;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using Pleasant.Wpf.Collections;
using SelviTia.Support;
using Xunit;

namespace KeywordBuilder.Tests
{
    public class ProgramDataTests
    {
        static ProgramDataTests()
        {
            // The start's services and database engine (App.OnStartup), on the program's internal database.
            typeof(Database).Assembly.GetTypes();
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
            // The engine is set up once for the class; both tests share ProgramData.Instance over
            // it.
            new DatabaseEngine(c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, DatabaseSQLite.BuildConnectionString(DatabaseSQLite.MakePath("KeywordBuilder"))).WithStructure(new KeywordBuilderDatabaseStructure())
                .WithModel(new ModelInformation(KeywordBuilderModelHelper.GetTypes(), new Type[0], KeywordBuilderModelHelper.GetConcreteTypeMap(), new RelationInfo[0]))).Initialize();
        }

        [Fact]
        public void A_project_saved_as_a_file_opens_again_after_a_new_one()
        {
            var file = Path.Combine(Path.GetTempPath(), "keywordbuilder-" + Guid.NewGuid().ToString("N") + ".pkb");

            var data = ProgramData.Instance;
            data.New(); // the other test may have added a keyword to the shared project first
            Assert.Equal(6, data.Master.Groups.Count);
            // A project with no file name yet is not saved, and Save returns false.
            Assert.False(data.Save());
            data.Master.Groups[0].Keywords.Add(new Keyword { Value = "red" });
            data.Master.MatchType = MatchType.Exact;
            // SaveAs sets the Filename that Open later gives back.
            data.SaveAs(file);

            data.New();
            Assert.Null(data.Filename);
            Assert.All(data.Master.Groups, g => Assert.Empty(g.Keywords));

            data.Open(file);
            Assert.Equal(file, data.Filename);
            Assert.Equal(MatchType.Exact, data.Master.MatchType);
            Assert.Equal(new[] { "red" }, data.Master.Groups.SelectMany(g => g.Keywords).Select(k => k.Value));
            File.Delete(file);
        }

        [Fact]
        public void A_keyword_added_in_a_group_grid_joins_the_group()
        {
            // The editable view that the keyword grid (074's PleasantDataGrid) puts over a group's list.
            var group = ProgramData.Instance.Master.Groups[1];
            // New rows are made by EntityFactory, as in the grid.
            var view = new PleasantEditableCollectionView<IKeyword>(group.Keywords, EntityFactory.Create<IKeyword>);
            Assert.True(view.CanAddNew);
            var keyword = (IKeyword)view.AddNew();
            keyword.Value = "shoes";
            view.CommitNew();

            // Committing the new row sets the keyword's Group and adds it to the group's list.
            Assert.Same(group, keyword.Group);
            Assert.Contains(keyword, group.Keywords);
        }
    }
}
