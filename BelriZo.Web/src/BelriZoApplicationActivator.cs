/*
 * Starts the data layer and background processing as an MVC module activator that depends on the
 * web MVC activator and on BelriZoGeneralActivator. Before start it logs the version, brings the
 * database up with the typed repository registrator as its registration callback, adds the
 * database logger, seeds data from the activation flags and runs the email settings check. After
 * start it registers the identity migration filter when needed and then initializes processing.
 * Shutdown stops processing. The database and processing initializers are injected as Lazy, so
 * they are only built when `.Value` is first read.
 */
using System;
using System.Collections.Generic;
using BelriZo.Business.Data;
using BelriZo.Configuration;
using Pleasant.Activation.Mvc;
using MelveTec;
using Pleasant.DependencyInjection;
using Pleasant.EnvironmentInfo;
using BeltaTor.DirectoryServices;
using BeltaTor.Mvc;
using Pleasant.Logging;
using Pleasant.Processing;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;

namespace BelriZo.Web
{
    public class BelriZoApplicationActivator : IMvcModuleActivator
    {
        // ReSharper disable once NotNullMemberIsNotInitialized
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        private IVersionInfoProvider VersionInfoProvider { get; }
        private IBelriZoTypedRepositoryRegistrator TypedRepositoryRegistrator { get; }
        /// <summary>
        /// Held lazily; this class never reads `.Value`, and the seeding below calls the static
        /// `DatabaseInitializer.Initialize` through its full type name.
        /// </summary>
        private Lazy<DatabaseInitializer> DatabaseInitializer { get; }
        /// <summary>
        /// Lazy, so the processing initializer is only built in PostApplicationStart or
        /// ApplicationShutdown, after the database has been set up.
        /// </summary>
        private Lazy<IProcessingInitializer> ProcessingInitializer { get; }
        private BelriZoIdentityV5MigrationFilter V5MigrationFilter { get; }

        public BelriZoApplicationActivator( IVersionInfoProvider versionInfoProvider,
                                            IBelriZoTypedRepositoryRegistrator typedRepositoryRegistrator,
                                            Lazy<DatabaseInitializer> databaseInitializer,
                                            Lazy<IProcessingInitializer> processingInitializer,
                                            BelriZoIdentityV5MigrationFilter v5MigrationFilter )
        {
            VersionInfoProvider = versionInfoProvider;
            TypedRepositoryRegistrator = typedRepositoryRegistrator;
            DatabaseInitializer = databaseInitializer;
            ProcessingInitializer = processingInitializer;
            V5MigrationFilter = v5MigrationFilter;
        }

        /// <summary>
        /// The seeding step in PreApplicationStart reads PasswordServerActivation values, which is
        /// why BelriZoGeneralActivator is listed here.
        /// </summary>
        public IEnumerable<Type> Dependencies => new[] { typeof( PleasantWebMvcActivator ), typeof( BelriZoGeneralActivator ) };

        public void PreApplicationStart()
        {
            Log.InfoFormat( "Initializing Pleasant Password Server version {0}", VersionInfoProvider.Version );
            // The connection is the site's "PrimaryDatabase" setting; bringing the database to the
            // current structure also runs its update steps (the password encryption among them).
            BelriZoDatabase.Initialize( TypedRepositoryRegistrator.Register, true );
            // Added after Initialize has set up the database connection.
            BelriZoDatabase.AddDatabaseLogger();
            // The seeding options come from PasswordServerActivation, which
            // BelriZoGeneralActivator initializes in its own PreApplicationStart.
            BelriZo.Business.Data.DatabaseInitializer.Initialize( PasswordServerActivation.EditAccessLevels,
                                                  PasswordServerActivation.EditEmailTemplates,
                                                  PasswordServerActivation.IsRegistered,
                                                  PasswordServerActivation.IsResetEdition );
            CheckEmailSettings.Initialize();
        }

        public void PostApplicationStart()
        {
            // Runs before processing starts. RegisterIfNeeded queries the identity configuration
            // and users, so it relies on the database set up in PreApplicationStart.
            V5MigrationFilter.RegisterIfNeeded();
            ProcessingInitializer.Value.Initialize();
        }

        public void ApplicationShutdown()
        {
            // Reading `.Value` here builds the initializer if PostApplicationStart never did.
            ProcessingInitializer.Value.Shutdown();
        }
    }
}
