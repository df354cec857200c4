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

		private static DatabaseEngine Initialize(System.Func<DatabaseEngineConfigurationBuilder, DatabaseEngineConfigurationBuilder> connect)
		{
			var engine = new DatabaseEngine(c => connect(c).WithModelAndStructure(new BelriZoDatabaseStructure())
				.WithRevisionListener(new BelriZoRevisionListener()).AsDefaultEngine());
			engine.Initialize();
			return engine;
		}
	}
}
