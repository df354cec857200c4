/*
 * Holds what one session factory needs: services, model information, connection details, the
 * revision listener, and a map from model types to their concrete classes. The NHibernate
 * Configuration is built on first use and then reused. Building it reads NHibernate properties
 * from a Database, registers the naming strategy, interceptor, event listeners and LINQ
 * generators, and adds mapping XML for the model types; auditing is set up when any type is
 * audited. Concrete types and table names are resolved through the class map, so callers work with
 * the abstract model types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NHibernate.Cfg;
using NHibernate.Envers;
using SelviTia.Support;
using MelveTec.Auditing;
using MelveTec.Events;
using MelveTec.Linq;
using Pleasant.Logging;
using IInterceptor = NHibernate.IInterceptor;

namespace MelveTec.Typed
{
	internal class TypedSessionConfiguration
	{
		/// <summary>
		/// Guards the one-time build of _nhConfiguration.
		/// </summary>
		readonly object _initializationLock = new object();
		readonly Func<Database> _databaseFactory;

		readonly IDictionary<Type, Type> _classMap;

		Configuration _nhConfiguration;

		internal TypedSessionConfiguration(TypedSessionFactoryServices services, TypedSessionFactoryConfiguration externalConfiguration, ModelInformation modelInformation)
		{
			Services = services;
			ModelInformation = modelInformation;
			ConnectionInfo = externalConfiguration.ConnectionInfo;
			RevisionListener = externalConfiguration.RevisionListener;
			// Reads Services and ConnectionInfo at call time and returns a fresh Database on each
			// call.
			_databaseFactory = () => Services.DatabaseFactory.Create(ConnectionInfo);
			// The map is copied into a Dictionary, so lookups match exact types only.
			_classMap = ModelInformation.TypeMap.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
		}

		internal TypedSessionFactoryServices Services { get; private set; }
		internal ModelInformation ModelInformation { get; private set; }
		internal ConnectionInfo ConnectionInfo { get; private set; }
		internal IRevisionListener RevisionListener { get; private set; }

		internal Configuration NhConfiguration
		{
			get
			{
				// If BuildNhConfiguration throws, the field stays null and the next access tries
				// the build again.
				lock (_initializationLock)
				{
					if (_nhConfiguration == null)
					{
						_nhConfiguration = BuildNhConfiguration();
					}
					return _nhConfiguration;
				}
			}
		}

		internal Database CreateDatabase()
		{
			return _databaseFactory();
		}

		internal Type GetConcreteType(Type type)
		{
			// This is a plain Dictionary indexer, so a type missing from the model's type map
			// throws KeyNotFoundException.
			return _classMap[type];
		}

		internal T Create<T>()
			where T : class
		{
			// The concrete type needs a public parameterless constructor.
			return (T)Activator.CreateInstance(GetConcreteType(typeof(T)));
		}

		/// <summary>
		/// Gets the name of the underlying table for the specified type.
		/// </summary>
		internal MetaTableName GetTableName(Type type)
		{
			var db = NhConfiguration.GetClassMapping(GetConcreteType(type));
			// Uses the root table of the class mapping, so a mapped subclass reports the table of
			// its hierarchy root.
			return new MetaTableName(db.RootTable.Schema, db.RootTable.Name);
		}

		internal IsolationLevel ReadSnapshotIsolationLevel
		{
			get
			{
				// Opens a Database only to read its snapshot isolation level and then disposes it;
				// every read of this property repeats that.
				using (var database = _databaseFactory())
				{
					return database.ReadSnapshotIsolationLevel;
				}
			}
		}

		Configuration BuildNhConfiguration()
		{
			try
			{
				var nhConfig = new Configuration();

				nhConfig.AddProperties(CreateDatabase().GetNHibernateProperties());

				nhConfig.SetNamingStrategy(new NamingStrategy());
				nhConfig.SetInterceptor(new Events.ModellerInterceptor());

				// Put PreLoad listeners BEFORE the default ones (avoid overwriting!)
				// It's extremely important that our pre-load goes first, as data will get the wrong state otherwise!
				nhConfig.EventListeners.PreLoadEventListeners = new NHibernate.Event.IPreLoadEventListener[] { new PreLoadEventListener() }.Concat(nhConfig.EventListeners.PreLoadEventListeners).ToArray();
				// The same prepend pattern places each custom listener ahead of NHibernate's
				// defaults. On update and insert, the PreUpdate or PreInsert listener runs before
				// PersistLazyBlobEventListener.
				nhConfig.EventListeners.PostLoadEventListeners = new NHibernate.Event.IPostLoadEventListener[] { new PostLoadEventListener() }.Concat(nhConfig.EventListeners.PostLoadEventListeners).ToArray();
				nhConfig.EventListeners.PreUpdateEventListeners = new NHibernate.Event.IPreUpdateEventListener[] { new PreUpdateEventListener(), new PersistLazyBlobEventListener() }.Concat(nhConfig.EventListeners.PreUpdateEventListeners).ToArray();
				nhConfig.EventListeners.PreInsertEventListeners = new NHibernate.Event.IPreInsertEventListener[] { new PreInsertEventListener(), new PersistLazyBlobEventListener() }.Concat(nhConfig.EventListeners.PreInsertEventListeners).ToArray();
				nhConfig.EventListeners.PostInsertEventListeners = new NHibernate.Event.IPostInsertEventListener[] { new PostInsertEventListener() }.Concat(nhConfig.EventListeners.PostInsertEventListeners).ToArray();
				nhConfig.EventListeners.PostUpdateEventListeners = new NHibernate.Event.IPostUpdateEventListener[] { new PostUpdateEventListener() }.Concat(nhConfig.EventListeners.PostUpdateEventListeners).ToArray();
				nhConfig.EventListeners.PreDeleteEventListeners = new NHibernate.Event.IPreDeleteEventListener[] { new PreDeleteEventListener() }.Concat(nhConfig.EventListeners.PreDeleteEventListeners).ToArray();
				nhConfig.EventListeners.PostDeleteEventListeners = new NHibernate.Event.IPostDeleteEventListener[] { new PostDeleteEventListener() }.Concat(nhConfig.EventListeners.PostDeleteEventListeners).ToArray();

				// Replaces NHibernate's LINQ-to-HQL generator registry with the extended one.
				nhConfig.LinqToHqlGeneratorsRegistry<ExtendedLinqtoHqlGeneratorsRegistry>();

				// We can't use NHibernate's XML schema validation as it doesn't know about our concrete proxy and child classes (it expects exact matches!)
				foreach (var xml in ActiveRecordConfigurator.GetHbmXml(ModelInformation.Types))
				{
					// Each string is one HBM mapping document produced from the model's types.
					nhConfig.AddXmlString(xml);
				}

				// Initialize auditing
				if (ModelInformation.AuditTypes.Any())
				{
					AuditingConfiguration.InitAuditing(nhConfig, ModelInformation, RevisionListener);
				}

				return nhConfig;
			}
			catch (Exception e)
			{
				// The full exception text is logged and the exception is rethrown unchanged, so
				// the NhConfiguration getter leaves its cache empty.
				LogManager.GetCurrentClassLogger().Error(e.ToString());
				throw;
			}
		}
	}
}
