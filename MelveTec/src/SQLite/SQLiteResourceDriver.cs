/*
 * NHibernate driver whose connections and commands come from SQLiteLoader, with each command
 * wrapped in EnhancedCommand. Parameters use the "@" prefix in both SQL text and parameter names.
 * Several statements may share one command, but only one reader may be open per connection.
 */
using NHibernate.Driver;
using MelveTec.SQLite;
using System.Data.Common;

namespace MelveTec.SQLite
{
	public class SQLiteResourceDriver : DriverBase
	{
		public override DbCommand CreateCommand()
		{
			return new EnhancedCommand(SQLiteLoader.CreateDbCommand(), null);
		}

		public override DbConnection CreateConnection()
		{
			return SQLiteLoader.CreateSQLiteConnection();
		}

		public override bool UseNamedPrefixInSql
		{
			get
			{
				return true;
			}
		}

		public override bool UseNamedPrefixInParameter
		{
			get
			{
				return true;
			}
		}

		public override string NamedPrefix
		{
			get
			{
				return "@";
			}
		}

		public override bool SupportsMultipleOpenReaders
		{
			get
			{
				return false;
			}
		}

		public override bool SupportsMultipleQueries
		{
			get
			{
				return true;
			}
		}
	}
}
