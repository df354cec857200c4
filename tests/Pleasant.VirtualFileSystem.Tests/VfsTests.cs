using System;
using System.IO;
using System.Linq;
using System.Text;
using MelveTec;
using MelveTec.Typed;
using Pleasant.Autofac;
using Pleasant.DependencyInjection;
using SelviTia.Support;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Pleasant.VirtualFileSystem.Tests
{
    public class VfsStructure : ModelDatabaseStructure
    {
        public override long Version { get { return 1; } }
        public override long MinCompatibleVersion { get { return 1; } }
        public override ModelInformation GetModelInformation() { return VirtualFileSystemModelHelper.GetModelInfo(); }
    }

    /// <summary>The typed model registered on a SQLite file, as a program does.</summary>
    public class VfsModelModule : ITypeMappingModule
    {
        /// <summary>
        /// Static, so the module and the test use one file. The GUID in its name keeps each run on
        /// a new database, which the Single() read in the last test relies on.
        /// </summary>
        public static readonly ConnectionInfo Connection = new ConnectionInfo("SQLite", DatabaseSQLite.BuildConnectionString(Path.Combine(Path.GetTempPath(), "vfs-" + Guid.NewGuid().ToString("N") + ".db")));
        public TypeMappingModuleLevel Level { get { return new ApplicationModuleLevel(); } }
        public void Build(TypeMappingCollection typeMappings) { typeMappings.RegisterVirtualFileSystemModel(b => b.ConnectTo(Connection)); }
        public void BuildDebug(TypeMappingCollection typeMappings) { }
    }

    public class VfsTests
    {
        static VfsTests()
        {
            // Touches the library assembly so it is loaded into the domain before Initialize runs.
            typeof(Vfs).Assembly.GetTypes();
            // A static constructor runs once, before the first test of this class.
            PleasantAutofac.Initialize(new NullModuleLevel(), new DefaultModuleLevel(), new ApplicationModuleLevel());
        }

        /// <summary>A new PostgreSQL database (MELVETEC_TEST_POSTGRESQL names a role that may create one).</summary>
        private static ConnectionInfo NewDatabase()
        {
            // The environment variable overrides the local default server.
            var server = Environment.GetEnvironmentVariable("MELVETEC_TEST_POSTGRESQL")
                ?? "Server=localhost;Port=5432;Database=melvetec;User ID=melvetec;Password=melvetec";
            var name = "vfs_" + Guid.NewGuid().ToString("N");
            // With pooling off, disposing closes the admin connection instead of keeping it open
            // in a pool.
            using (var admin = Database.Create("PostgreSQL", server + ";Pooling=false"))
                admin.CreateDatabase(name);
            // Same server and credentials, with only the Database value changed to the new name.
            return new ConnectionInfo("PostgreSQL", Database.SetConnectionStringVariable(server, "Database", name) + ";Pooling=false");
        }

        [Fact]
        public void Files_and_directories_are_written_read_listed_described_and_deleted_in_the_database()
        {
            using (var engine = new DatabaseEngine(c => c.ConnectTo(NewDatabase()).WithModelAndStructure(new VfsStructure()).AsDefaultEngine()))
            {
                engine.Initialize();
                // One call also creates the missing "/site" and "/site/images" above it.
                Vfs.CreateDirectory("/site/images/icons");
                // A path without a leading separator finds the same directory.
                Assert.True(Vfs.DirectoryExists("site/images"));
                Vfs.WriteFile("/site/images/logo.png", Encoding.ASCII.GetBytes("first"));
                // WriteFile replaces the content. The length of 7 asserted below is "second!" in
                // ASCII.
                Vfs.WriteFile("/site/images/logo.png", Encoding.ASCII.GetBytes("second!"));
                Assert.Equal("second!", Encoding.ASCII.GetString(Vfs.ReadAllBytes("/site/images/logo.png")));
                // Unlike WriteFile, CreateFile refuses a file that already exists.
                Assert.Throws<IOException>(() => Vfs.CreateFile("/site/images/logo.png", new byte[0]));
                // A file directly under the root is refused.
                Assert.Throws<ArgumentException>(() => Vfs.CreateFile("/top.txt", new byte[0]));

                Vfs.SetMimeType("/site/images/logo.png", "image/png");
                Vfs.SetMetadata("/site/images/logo.png", "size", new[] { 16, 32 });
                Vfs.SetMetadata("/site/images/logo.png", "alt", "Logo");
                // A null value removes the "alt" key, so "size" is the only key left for
                // Keys.Single().
                Vfs.SetMetadata("/site/images/logo.png", "alt", null);
                Assert.Equal(new[] { 16, 32 }, (int[])Vfs.GetMetadata("/site/images/logo.png", "size"));
                var entry = Vfs.GetFileEntry("/site/images/logo.png", true);
                Assert.Equal(new object[] { "/site/images/logo.png", 7L, "image/png", "size" }, new object[] { entry.FullName, entry.Length, entry.MimeType, entry.Metadata.Keys.Single() });
                // Files are listed before subdirectories.
                Assert.Equal(new[] { "/site/images/logo.png", "/site/images/icons" }, Vfs.GetEntries("/site/images").Select(e => e.FullName));

                Vfs.DeleteFile("/site/images/logo.png");
                Assert.False(Vfs.FileExists("/site/images/logo.png"));
                Vfs.WriteFile("/site/images/icons/a.ico", new byte[] { 1 });
                // Deleting a directory removes its whole subtree. The count below shows that no
                // directory, file, data or metadata rows remain.
                Vfs.DeleteDirectory("/site");
                Assert.False(Vfs.DirectoryExists("/site/images/icons"));
                using (var scope = new DataScope(RepoSource.New()))
                    Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { scope.Repository.Count<IVirtualDirectory>(), scope.Repository.Count<IVirtualFile>(), scope.Repository.Count<IVirtualFileData>(), scope.Repository.Count<IVirtualFileMetadata>() });
            }
        }

        [Fact]
        public void A_directory_path_ending_in_a_separator_is_created_under_its_existing_parent()
        {
            using (var engine = new DatabaseEngine(c => c.ConnectTo(NewDatabase()).WithModelAndStructure(new VfsStructure()).AsDefaultEngine()))
            {
                engine.Initialize();
                Vfs.CreateDirectory("/site");
                // With a trailing separator the path names a directory, so no file is reported.
                Assert.False(Vfs.FileExists("/site/docs/"));
                Vfs.CreateDirectory("/site/docs/");
                Assert.True(Vfs.DirectoryExists("/site/docs"));
            }
        }

        [Fact]
        public void Paths_split_into_pieces_that_keep_their_separator_and_combine_without_doubling_it()
        {
            // Each piece keeps its trailing separator, and the root piece is "/".
            Assert.Equal(new[] { "/", "a/", "b/", "c.txt" }, Vfs.SplitPath("/a/b/c.txt"));
            Assert.Equal("/a/b/", Vfs.GetParentPath("/a/b/c.txt"));
            // A path with no separator has no parent.
            Assert.Null(Vfs.GetParentPath("top"));
            // Separators at the joins are not doubled: "/a/" + "/b" + "c/" gives "/a/b/c/".
            Assert.Equal("/a/b/c/", Vfs.PathCombine("/a/", "/b", "c/"));
            Assert.Throws<ArgumentException>(() => Vfs.SplitPath(""));
        }

        [Fact]
        public void The_registered_typed_model_writes_a_file_in_a_directory_that_a_reader_finds()
        {
            // The structure must be applied to the SQLite file before the factory opens sessions
            // on it.
            using (var database = Database.Create(VfsModelModule.Connection))
                database.ApplyStructure(new VfsStructure());
            var factory = Service.Get<IVirtualFileSystemModelSessionFactory>();
            using (var writer = factory.CreateWriter())
            {
                var directory = writer.NewVirtualDirectory();
                directory.Name = "docs";
                var file = writer.NewVirtualFile();
                file.Name = "readme.txt";
                file.Data = writer.NewVirtualFileData();
                file.Data.Data = new byte[] { 42 };
                // Adding the file to the directory links them, and both are then created in the
                // same session.
                directory.Files.Add(file);
                writer.Create(directory);
                writer.Create(file);
                writer.FlushAndCommit();
            }
            using (var reader = factory.CreateReader())
            {
                // Single() holds only because the database file is new for each run.
                var file = reader.VirtualFilves.Single();
                Assert.Equal("docs", file.Directory.Name);
                Assert.Equal(new byte[] { 42 }, file.Data.Data);
            }
        }
    }
}
