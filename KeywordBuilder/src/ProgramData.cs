/*
 * Keeps one shared document for the program, held in a SQLite database at a fixed internal path,
 * and swaps that file in and out for New, Open, Save and SaveAs. New and Open both call Shutdown
 * to release the repository and default engine, replace the internal file, then call Startup to
 * build a fresh engine and repository before Master is assigned. Saving flushes Master into the
 * internal database and copies that file out. The trial properties derive display text and a
 * capped phrase count from Master, and register which Master changes should re-notify them.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.IO;

using Pleasant.Watchers;
using MelveTec;
using Pleasant.Security;
using KeywordBuilder.Data;
using KeywordBuilder.Properties;
using Pleasant.Security.Wpf;
using Pleasant.Wpf;
using System.Windows;
using Pleasant.Wpf.Components;

namespace KeywordBuilder
{
    public class ProgramData : WatcherBase
    {
        #region Statics

        public const string MasterProperty = "Master";
        private const string TrialMessageProperty = "TrialMessage";
        private const string LimitedCountProperty = "LimitedCount";
        /// <summary>
        /// Backing field for the lazily created singleton.
        /// </summary>
        private static ProgramData _Instance;
        public static ProgramData Instance
        {
            get
            {
                // On first access the instance is created and New runs, so the first caller gets
                // an empty document with six groups.
                if (_Instance == null)
                {
                    _Instance = new ProgramData();
                    _Instance.New();
                }
                return _Instance;
            }
        }
        #endregion Statics


        #region Initialization
        public ProgramData()
        {
            // Only a repository is built here; Startup builds and initializes an engine before
            // creating its repository.
            Repository = new DataRepository();
        }

        #endregion Initialization


        #region Properties

        public DataRepository Repository { get; private set; }

        private IMaster _Master;
        public IMaster Master
        {
            get
            {
                return _Master;
            }
            set
            {
                // Raises the change notification only when a different reference is assigned.
                if (value != Master)
                {
                    _Master = value;
                    NotifyPropertyChanged(MasterProperty);
                }
            }
        }

        /// <summary>
        /// Null until Open or SaveAs sets it; Save uses null to mean there is no file to write to.
        /// </summary>
        public string Filename { get; private set; }

        #endregion Properties


        #region Helpers
        private string GetInternalDatabasePath()
        {
            return DatabaseSQLite.MakePath(AppInfo.CodeName);
        }

        #endregion Helpers


        #region Methods
        public void Shutdown()
        {
            if (Repository != null)
            {
                Repository.Dispose();
                // The default engine is disposed after the repository so the internal database
                // file is released before New or Open replaces it.
                Pleasant.DependencyInjection.Service.Get<IDatabaseEngineRegistry>().DefaultEngine.Dispose();
            }
        }

        public void Startup()
        {
            var engine = new DatabaseEngine(c => c.ConnectTo(DatabaseSQLite.DatabaseTypeName, DatabaseSQLite.BuildConnectionString(GetInternalDatabasePath())).WithStructure(new Data.KeywordBuilderDatabaseStructure())
                .WithModel(new SelviTia.Support.ModelInformation(Data.KeywordBuilderModelHelper.GetTypes(), new Type[0], Data.KeywordBuilderModelHelper.GetConcreteTypeMap(), new SelviTia.Support.RelationInfo[0])));
            engine.Initialize();

            Repository = new DataRepository();
        }

        public void New()
        {
            Shutdown();
            // Deleting the internal file makes Startup begin on an empty database; this must come
            // after Shutdown so the file is no longer held open.
            File.Delete(GetInternalDatabasePath());
            Filename = null;
            Startup();

            Master = new Master();

            // A new document always starts with six empty groups.
            for (int i = 0; i < 6; i++)
            {
                Master.Groups.Add(new Group());
            }
        }
        public void Open(string filename)
        {
            Shutdown();
            // The chosen file overwrites the internal database, so edits happen on the internal
            // copy until a save writes them back.
            File.Copy(filename, GetInternalDatabasePath(), true);
            Filename = filename;
            Startup();

            Master = Repository.SingleOrDefault<IMaster>();
        }
        public bool Save()
        {
            if (Filename == null)
            {
                // Returns false so the caller can ask for a name and use SaveAs instead.
                return false;
            }
            else
            {
                SaveAs(Filename);
                return true;
            }
        }
        public void SaveAs(string filename)
        {
            // Master is flushed first so the copied file contains the current edits.
            Repository.SaveAndFlush(Master);
            Filename = filename;
            File.Copy(GetInternalDatabasePath(), filename, true);
        }

        #endregion Methods

        #region Registration


        public Visibility DisplayTrialMessage
        {
            get
            {
                if (RegistrationHandler.Instance.IsTrial)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public string TrialMessage
        {
            get
            {
                // Registers that TrialMessage should be re-notified when Master.LimitedResults
                // changes.
                RegisterForNotify(TrialMessageProperty, MasterProperty + "." + "LimitedResults");
                return "(In trial mode you will only be able to use the first 20 phrases of the " + (Master.Results.Count() + Master.IncludedPhrases.Count) + " created." + "  This number includes Specific Inclusions.)";
            }

        }
        public int LimitedCount
        {
            get
            {
                RegisterForNotify(LimitedCountProperty, MasterProperty + "." + "IncludedPhrases", MasterProperty + "." + "LimitedResults");

                if (RegistrationHandler.Instance.IsTrial)
                {
                    // Caps at 20 in trial mode; for example 15 limited results plus 8 included
                    // phrases gives 23, shown as 20.
                    return Math.Min(20, Master.LimitedResults.Count() + Master.IncludedPhrases.Count);
                }
                else
                {
                    return Master.LimitedResults.Count() + Master.IncludedPhrases.Count;
                }
            }
        }

        #endregion Registration
    }
}
