using System;
using System.Linq;
using Iesi.Collections;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Context;
using NHibernate.Driver;
using NHibernate.Event;
using NHibernate.Dialect;
using NHibernate.SqlTypes;
using NHibernate.Type;
using NHibernate.UserTypes;
using MelveTec.Auditing;
using MelveTec.Events;
using MelveTec.Linq;
using MelveTec.NHibernateExtensions;
using Pleasant.DependencyInjection;
using Pleasant.Logging;
using SelviTia.Support;
using Environment = System.Environment;

namespace MelveTec {
	/// <summary>
	///   Provides actions for initializing the MelveTec engine.
	/// </summary>
	public class DatabaseEngine : IDisposable {
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// The static constructor runs before any member of this class is used, so NHibernate has
		/// this logger factory before it first logs.
		/// </summary>
		static DatabaseEngine() {
			// Always use the CommonLogging adapter for NHibernate
			NHibernate.NHibernateLogger.SetLoggersFactory(new NHibernate.Logging.CommonLogging.CommonLoggingLoggerFactory());
		}

		private readonly object _sessionFactoryLock = new object();
		private readonly object _initializeLock = new object();
		private bool _isInitialized;
		private bool _isInitializing;
		private ISessionFactory _sessionFactory;
		private Configuration _configuration;

		#region Constructors

		/// <summary>
		///   Default constructor for subclasses to define their own configurations overloads.
		/// </summary>
		protected DatabaseEngine() {}

		/// <summary>
		///   Instantiates a DatabaseEngine for the given connection string.
		/// </summary>
		/// <param name="config">A configuration defining ConnectionInfo and ModelInformation.</param>
		public DatabaseEngine(DatabaseEngineConfiguration config) : this() {
			if(config == null) {
				throw new ArgumentNullException("config");
			}
			EngineConfiguration = config;
		}

		/// <summary>
		///   Instantiates a DatabaseEngine for the given connection string.
		/// </summary>
		/// <param name="config">A function that builds a DatabaseEngineConfiguration.</param>
		public DatabaseEngine(Func<DatabaseEngineConfigurationBuilder, DatabaseEngineConfiguration> config) : this() {
			if(config == null) {
				throw new ArgumentNullException("config");
			}
			EngineConfiguration = config(new DatabaseEngineConfigurationBuilder());
		}

		#endregion

		internal DatabaseEngineConfiguration EngineConfiguration { get; private set; }

		protected void ThrowIfNotInitialized() {
			// Calls made while Initialize is running are allowed, because Initialize itself calls
			// CreateDatabase before _isInitialized is set.
			if(!_isInitialized && !_isInitializing) {
				throw new InvalidOperationException("Engine not initialized.");
			}
		}

		internal ISessionFactory SessionFactory {
			get {
				// The session factory is built at most once under the lock, and every later caller
				// gets the same instance.
				lock(_sessionFactoryLock) {
					if(_sessionFactory == null) {
						_sessionFactory = Configuration.BuildSessionFactory();
					}
				}
				return _sessionFactory;
			}
		}

		internal Configuration Configuration {
			// The configuration is built on first access and cached. Building it requires the
			// engine to be initialized or initializing.
			get { return _configuration ?? (_configuration = BuildConfiguration()); }
		}

		private Configuration BuildConfiguration() {
			ThrowIfNotInitialized();

			if(EngineConfiguration.ModelInformation == null) {
				throw new InvalidOperationException("Cannot create an NHibernate Configuration without ModelInformation.");
			}

			try {

				// Instead of going through the NHibernate.Cfg.Configurer class, we just configure our classes directly.
				Configuration configuration = new Configuration();
				configuration.AddProperties(Database.Create(EngineConfiguration.ConnectionInfo).GetNHibernateProperties());
				configuration.SetNamingStrategy(new NamingStrategy());
				configuration.SetInterceptor(new Events.ModellerInterceptor());

				// Event Listeners
				configuration.EventListeners.PreLoadEventListeners =
					new[] {new PreLoadEventListener()}.Concat(configuration.EventListeners.PreLoadEventListeners).
						ToArray();
				configuration.EventListeners.PostLoadEventListeners =
					new[] {new PostLoadEventListener()}.Concat(configuration.EventListeners.PostLoadEventListeners).
						ToArray();
				// Custom listeners are placed ahead of the existing ones so they run first.
				// PreUpdateEventListener runs before PersistLazyBlobEventListener, and the same
				// order holds for inserts.
				configuration.EventListeners.PreUpdateEventListeners =
					new IPreUpdateEventListener[] {new PreUpdateEventListener(), new PersistLazyBlobEventListener()}.Concat(
						configuration.EventListeners.PreUpdateEventListeners).ToArray();
				configuration.EventListeners.PreInsertEventListeners =
					new IPreInsertEventListener[] {new PreInsertEventListener(), new PersistLazyBlobEventListener()}.
						Concat(configuration.EventListeners.PreInsertEventListeners).ToArray();
				configuration.EventListeners.PostInsertEventListeners =
					new[] {new PostInsertEventListener()}.Concat(configuration.EventListeners.PostInsertEventListeners).
						ToArray();
				configuration.EventListeners.PostUpdateEventListeners =
					new[] {new PostUpdateEventListener()}.Concat(configuration.EventListeners.PostUpdateEventListeners).
						ToArray();
				configuration.EventListeners.PreDeleteEventListeners =
					new[] {new PreDeleteEventListener()}.Concat(configuration.EventListeners.PreDeleteEventListeners).
						ToArray();
				configuration.EventListeners.PostDeleteEventListeners =
					new[] {new PostDeleteEventListener()}.Concat(configuration.EventListeners.PostDeleteEventListeners).
						ToArray();

				// Custom LINQ generators
				configuration.LinqToHqlGeneratorsRegistry<ExtendedLinqtoHqlGeneratorsRegistry>();

				// Add each <class> element from MelveTec
				foreach(string xml in ActiveRecordConfigurator.GetHbmXml(EngineConfiguration.ModelInformation.Types)) {
					configuration.AddXmlString(xml);
				}

				// Init auditing
				if(EngineConfiguration.ModelInformation.AuditTypes.Any()) {
					AuditingConfiguration.InitAuditing(configuration, EngineConfiguration.ModelInformation, EngineConfiguration.RevisionListener);
				}

				return configuration;

			} catch(Exception ex) {
				// The error is logged with its full details, then rethrown with its original stack
				// trace.
				Log.Error(ex.ToString());
				throw;
			}
		}

		/// <summary>
		///   Creates a new <see cref="MelveTec.Database" /> that can be used for working with the database.
		/// </summary>
		/// <returns>A DB wrapper.</returns>
		public Database CreateDatabase() {
			ThrowIfNotInitialized();
			return Database.Create(EngineConfiguration.ConnectionInfo);
		}

		/// <summary>
		///   Performs model-registration and database verification tasks before the engine can be used.
		/// </summary>
		/// <exception cref="MelveTec.Exceptions.DatabaseStructureException">The database structure could not be verified/prepared.</exception>
		/// <exception cref="InvalidOperationException">The engine is already initialized.</exception>
		public void Initialize() {
			lock(_initializeLock) {
				// A second Initialize call throws instead of doing nothing. After Shutdown clears
				// the flag, the engine can be initialized again.
				if(_isInitialized) {
					throw new InvalidOperationException("Engine is already initialized.");
				}

				try {
					// This must be set before CreateDatabase is called, or ThrowIfNotInitialized
					// would reject that call.
					_isInitializing = true;

					NHibernateProfiler.AutoStart();

					if(EngineConfiguration.DatabaseStructure != null) {
						using(var dbw = CreateDatabase()) {
							dbw.CheckMinCompatibleVersion(EngineConfiguration.DatabaseStructure);
							// The structure is applied only when the database category shares at
							// least one bit with ApplyStructureTo. Both version checks run either
							// way.
							if((dbw.DatabaseCategory & EngineConfiguration.ApplyStructureTo) != 0) {
								dbw.ApplyStructure(EngineConfiguration.DatabaseStructure, true);
							}
							dbw.CheckDataMeaningVersion(EngineConfiguration.DatabaseStructure);
						}
					}


					// Register the "TYPES" included in the data-model with the entity factory
					if(EngineConfiguration.ModelInformation != null) {
						// Register the normal data-types..., excluding marked commands
						EntityFactory.Register(EngineConfiguration.ModelInformation.TypeMap.Where(
							kvp => EngineConfiguration.TypeRegistrationFilter(kvp.Key)));
					}

					// The registry is used only when RegisterEngine is set. AsDefaultEngine has no
					// effect unless the engine is registered.
					if(EngineConfiguration.RegisterEngine) {
						var registry = Service.Get<IDatabaseEngineRegistry>();
						registry.Register(this);
						if(EngineConfiguration.AsDefaultEngine) {
							registry.DefaultEngine = this;
						}
					}

					// This is reached only when every step succeeds. If any step throws, the
					// engine stays uninitialized, and the finally block still clears
					// _isInitializing.
					_isInitialized = true;
				} finally {
					_isInitializing = false;
				}
			}
		}

		public void Shutdown() {
			lock(_initializeLock) {
				// Shutting down an engine that is not initialized does nothing, so Dispose can be
				// called more than once.
				if(!_isInitialized) {
					return;
				}

				// The same filter as in Initialize is applied, so exactly the types that were
				// registered are unregistered.
				if(EngineConfiguration.ModelInformation != null) {
					// Unregister the "TYPES" included in the data-model from the entity factory
					EntityFactory.Unregister(EngineConfiguration.ModelInformation.TypeMap.Where(kvp => EngineConfiguration.TypeRegistrationFilter(kvp.Key)));
				}

				if(EngineConfiguration.RegisterEngine) {
					Service.Get<IDatabaseEngineRegistry>().Unregister(this);
				}

				_isInitialized = false;
			}
		}

        #region IDisposable Members

        /// <summary>
        /// Disposes the SessionFactory and related resources, shutting down the MelveTec engine.
        /// </summary>
        public void Dispose() {
			Shutdown();
			// The session factory is released after Shutdown. Setting the field to null means a
			// later SessionFactory access builds a new factory.
			if(_sessionFactory != null) {
				_sessionFactory.Dispose();
				_sessionFactory = null;
			}
		}

		#endregion

		/// <summary>
		///   Deletes all data in the database.
		/// </summary>
		public void DeleteAllData() {
			ThrowIfNotInitialized();
			using(var db = CreateDatabase()) {
				db.DeleteAllData();
			}
		}
	}
}
