using MelveTec;

namespace BelriZo.Business.Data
{
	/// <summary>
	/// The program's database: the BelriZo model and structure on the "PrimaryDatabase" connection (or the one
	/// given), brought to the current version, with the revision listener that records who made each change;
	/// the default engine of the data scopes.
	/// </summary>
	public static class BelriZoDatabase
	{
		public const string ConnectionName = "PrimaryDatabase";

		public static DatabaseEngine Initialize()
		{
			return Initialize(c => c.ConnectTo(ConnectionName));
		}

		public static DatabaseEngine Initialize(ConnectionInfo connection)
		{
			return Initialize(c => c.ConnectTo(connection));
		}

		/// <summary>
		/// The "PrimaryDatabase" engine, its connection handed to the registration of the typed repositories; with
		/// applyStructure false the database's structure is checked but not brought to the current version.
		/// </summary>
		public static DatabaseEngine Initialize(System.Action<ConnectionInfo> registerRepositories, bool applyStructure)
		{
			ConnectionInfo connection = Database.GetInternalConnectionStringSetting(ConnectionName);
			var engine = Initialize(c => applyStructure ? c.ConnectTo(connection) : c.ConnectTo(connection).ApplyStructureToNone());
			registerRepositories(connection);
			return engine;
		}

		/// <summary>
		/// Errors logged from now on are kept in the ErrorLog table too (the load report lists the latest).
		/// </summary>
		public static void AddDatabaseLogger()
		{
			var config = NLog.LogManager.Configuration ?? new NLog.Config.LoggingConfiguration();
			var target = new ErrorLogTarget();
			config.AddTarget("BelriZoDatabase", target);
			config.LoggingRules.Add(new NLog.Config.LoggingRule("*", NLog.LogLevel.Error, target));
			NLog.LogManager.Configuration = config;
		}

		private sealed class ErrorLogTarget : NLog.Targets.Target
		{
			/// <summary>
			/// Set while this thread stores an error: what is logged meanwhile (the store's own failure among it) is
			/// not stored, so a failing store neither comes back here nor holds a connection per turn.
			/// </summary>
			[System.ThreadStatic]
			private static bool _storing;

			protected override void Write(NLog.LogEventInfo logEvent)
			{
				if (_storing)
					return;
				_storing = true;
				try
				{
					using (var scope = new TransactionDataScope(RepoSource.New()))
					{
						var log = scope.Repository.New<IErrorLog>();
						log.Module = logEvent.LoggerName;
						log.Message = logEvent.FormattedMessage;
						log.Exception = logEvent.Exception?.ToString();
						scope.Repository.SaveAndFlush(log);
						scope.Complete();
					}
				}
				finally
				{
					_storing = false;
				}
			}
		}

		private static DatabaseEngine Initialize(System.Func<DatabaseEngineConfigurationBuilder, DatabaseEngineConfigurationBuilder> connect)
		{
			var engine = new DatabaseEngine(c => connect(c).WithModelAndStructure(new BelriZoDatabaseStructure())
				.WithRevisionListener(new BelriZoRevisionListener()).AsDefaultEngine());
			engine.Initialize();
			return engine;
		}
	}
}
