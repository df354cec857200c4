/*
 * Holds a database type name and its connection string; both constructors reject a null or empty
 * type, and a ConnectionStringSettings converts implicitly, using its ProviderName as the type.
 */
using System;
using System.Configuration;

namespace MelveTec
{
	[Serializable]
	public class ConnectionInfo
	{
		public ConnectionInfo(string databaseType, string connectionString)
		{
			if (string.IsNullOrEmpty(databaseType))
			{
				throw new ArgumentNullException("databaseType");
			}
			DatabaseType = databaseType;
			ConnectionString = connectionString;
		}

		/// <summary>
		/// Passes the enum member's name, so the stored DatabaseType is that member's name as a
		/// string.
		/// </summary>
		public ConnectionInfo(MelveTec.DatabaseType databaseType, string connectionString)
			: this(databaseType.ToString(), connectionString)
		{
		}

		public string DatabaseType { get; set; }
		public string ConnectionString { get; set; }

		/// <summary>
		/// A null settings object converts to null rather than throwing.
		/// </summary>
		public static implicit operator ConnectionInfo(ConnectionStringSettings connectionStringSettings)
		{
			return connectionStringSettings == null
				? null
				: new ConnectionInfo(connectionStringSettings.ProviderName, connectionStringSettings.ConnectionString);
		}
	}
}
