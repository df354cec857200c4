using System;
using System.Collections.Generic;
using Castle.ActiveRecord;
using SelviTia.Support;
using Xunit;

namespace MelveTec.Tests
{
    /// <summary>A generated-style record on the modeller base: id, record times and version.</summary>
    [ActiveRecord(Lazy = true)]
    public class Note : ModellerRecordBase
    {
        private string _text;

        [Property]
        public virtual string Text
        {
            get { return _text; }
            // Raising the change here is what the lazy proxy relays to its subscribers.
            set { _text = value; NotifyPropertyChanged("Text"); }
        }
    }

    public class NoteStructure : ModelDatabaseStructure
    {
        public override long Version { get { return 1; } }
        public override long MinCompatibleVersion { get { return 1; } }

        public override ModelInformation GetModelInformation()
        {
            // Note is its own concrete type.
            return new ModelInformation(new[] { typeof(Note) }, new Type[0], new[] { new KeyValuePair<Type, Type>(typeof(Note), typeof(Note)) }, new RelationInfo[0]);
        }
    }

    public class RecordTests : ContainerTests
    {
        [Fact]
        public void A_saved_record_gets_its_times_and_version_and_its_lazy_proxy_relays_PropertyChanged()
        {
            using (var engine = new DatabaseEngine(c => c.ConnectTo(TestDatabases.Create("PostgreSQL")).WithModelAndStructure(new NoteStructure()).AsDefaultEngine()))
            {
                engine.Initialize();
                Guid id;
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var note = new Note { Text = "first" };
                    scope.Repository.CreateAndFlush(note);
                    id = note.Id;
                    // Create sets the record times, and modified starts equal to created.
                    Assert.NotNull(note.RecordCreatedAt);
                    Assert.Equal(note.RecordCreatedAt, note.RecordModifiedAt);
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    // Note is lazy, so this is a proxy; setting Text through it must still raise
                    // PropertyChanged.
                    var proxy = scope.Repository.GetProxy<Note>(id);
                    var changed = new List<string>();
                    ((System.ComponentModel.INotifyPropertyChanged)proxy).PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
                    proxy.Text = "second";
                    Assert.Contains("Text", changed);
                    scope.Repository.UpdateAndFlush(proxy);
                }
                using (var scope = new DataScope(RepoSource.New()))
                {
                    var note = scope.Repository.Single<Note>(id);
                    Assert.Equal("second", note.Text);
                    // The create gives version 1 and the one update gives 2.
                    Assert.Equal(2, note.RecordVersion);
                }
            }
        }
    }
}
