using System;
using System.Data;
using System.Data.Common;

namespace MelveTec
{
	/// <summary>
	/// Wraps a provider command, forwarding every member to it and logging each execution through
	/// DatabaseLogger.
	/// </summary>
	public class EnhancedCommand : DbCommand
	{
		#region ' Private Properties '

		private DbCommand Command { get; set; }
		private Database Database { get; set; }

		#endregion

		#region ' Constructors '

		public EnhancedCommand(DbCommand command, Database database)
		{
			Command = command;
			Database = database;
		}

		#endregion

		#region ' Public Members '

		public override void Prepare()
		{
			Command.Prepare();
		}

		public override string CommandText
		{
			get
			{
				return Command.CommandText;
			}
			set
			{
				Command.CommandText = value;
			}
		}

		public override int CommandTimeout
		{
			get
			{
				return Command.CommandTimeout;
			}
			set
			{
				Command.CommandTimeout = value;
			}
		}

		public override CommandType CommandType
		{
			get
			{
				return Command.CommandType;
			}
			set
			{
				Command.CommandType = value;
			}
		}

		public override UpdateRowSource UpdatedRowSource
		{
			get
			{
				return Command.UpdatedRowSource;
			}
			set
			{
				Command.UpdatedRowSource = value;
			}
		}

		protected override DbConnection DbConnection
		{
			get
			{
				return Command.Connection;
			}
			set
			{
				Command.Connection = value;
			}
		}

		protected override DbParameterCollection DbParameterCollection
		{
			get
			{
				return Command.Parameters;
			}
		}

		protected override DbTransaction DbTransaction
		{
			get
			{
				return Command.Transaction;
			}
			set
			{
				Command.Transaction = value;
			}
		}

		public override bool DesignTimeVisible
		{
			get
			{
				return Command.DesignTimeVisible;
			}
			set
			{
				Command.DesignTimeVisible = value;
			}
		}

		public override void Cancel()
		{
			Command.Cancel();
		}

		protected override DbParameter CreateDbParameter()
		{
			return Command.CreateParameter();
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			// All execute paths go through ExecutionWrapper so start, end and failure are logged
			// consistently.
			return ExecutionWrapper(() => Command.ExecuteReader(behavior));
		}

		public override int ExecuteNonQuery()
		{
			return ExecutionWrapper(() => Command.ExecuteNonQuery());
		}

		public override object ExecuteScalar()
		{
			return ExecutionWrapper(() => Command.ExecuteScalar());
		}

		public DataTable ExecuteDataTable()
		{
			return ExecutionWrapper(() =>
			{
				// The adapter receives the inner command, so its execution is logged once by this
				// wrapper rather than twice.
				IDbDataAdapter adapter = Database.CreateAdapter();
				adapter.SelectCommand = Command;
				DataSet ds = new DataSet();
				adapter.Fill(ds);
				// Only the first result set is returned; a query that yields no result set makes
				// Tables[0] throw.
				return ds.Tables[0];
			});
		}

		private T ExecutionWrapper<T>(Func<T> action)
		{
			DatabaseLogger.LogCommandStart(this);
			try
			{
				var result = action();
				// End is logged only on success; a failure logs the exception instead and is
				// rethrown with its original stack.
				DatabaseLogger.LogCommandEnd(this);
				return result;
			}
			catch (Exception ex)
			{
				DatabaseLogger.LogCommandException(this, ex);
				throw;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposing this wrapper always disposes the wrapped command, whatever the disposing
			// flag is.
			Command.Dispose();
		}

		#region ' Parameters '

		/// <summary>
		/// Creates a parameter for the command
		/// </summary>
		/// <param name="name">The name for the paramter (the prefix will automatically be added)</param>
		public void CreateParameter(string name)
		{
			// A single leading "@" or ":" is stripped so callers can use either style before the
			// database's own prefix is applied.
			if (name.StartsWith("@") || name.StartsWith(":"))
				name = name.Substring(1);
			name = Database.ParameterPrefix + name;

			IDbDataParameter param = CreateParameter();
			param.ParameterName = name;
			Parameters.Add(param);
		}

		/// <summary>
		/// Creates a parameter for the command with the supplied value
		/// </summary>
		/// <param name="name">The name for the paramter (the prefix will automatically be added)</param>
		/// <param name="value">The value for the parameter</param>
		public void CreateParameter(string name, object value)
		{
			if (name.StartsWith("@") || name.StartsWith(":"))
				name = name.Substring(1);
			name = Database.ParameterPrefix + name;

			IDbDataParameter param = CreateParameter();
			param.ParameterName = name;
			param.Value = value;
			Parameters.Add(param);
		}

		/// <summary>
		/// Creates a parameter for the command with the supplied value
		/// </summary>
		/// <param name="name">The name for the paramter (the prefix will automatically be added)</param>
		/// <param name="value">The value for the parameter</param>
		/// <param name="dbType">The SQL type that the parameter should be set to</param>
		public void CreateParameter(string name, object value, DbType dbType)
		{
			if (name.StartsWith("@") || name.StartsWith(":"))
				name = name.Substring(1);
			name = Database.ParameterPrefix + name;

			IDbDataParameter param = CreateParameter();
			param.ParameterName = name;
			param.Value = value;
			param.DbType = dbType;
			Parameters.Add(param);
		}

		/// <summary>
		/// This syntax will only work for output parameters since no value has been specified
		/// If you need to specify an input value, use the syntax: CreateParameter( name, value, dbType )
		/// </summary>
		/// <param name="name">The name for the paramter (the prefix will automatically be added)</param>
		/// <param name="dbType">The SQL type that the parameter should be set to</param>
		public void CreateParameter(string name, DbType dbType)
		{
			if (name.StartsWith("@") || name.StartsWith(":"))
				name = name.Substring(1);
			name = Database.ParameterPrefix + name;

			IDbDataParameter param = CreateParameter();
			param.ParameterName = name;
			param.DbType = dbType;
			Parameters.Add(param);
		}

		/// <summary>
		/// Creates a parameter for the command with the supplied value
		/// </summary>
		/// <param name="name">The name for the paramter (the prefix will automatically be added)</param>
		/// <param name="dbType">The SQL type that the parameter should be set to</param>
		/// <param name="direction">The direction of the parameter</param>
		public void CreateParameter(string name, DbType dbType, ParameterDirection direction)
		{
			if (name.StartsWith("@") || name.StartsWith(":"))
				name = name.Substring(1);
			name = Database.ParameterPrefix + name;

			IDbDataParameter param = CreateParameter();
			param.ParameterName = name;
			param.DbType = dbType;
			param.Direction = direction;
			Parameters.Add(param);
		}

		/// <summary>
		/// Static, so the counter is shared across every command and thread and names keep growing,
		/// such as p0, p1, p2.
		/// </summary>
		static long _ParamIndex = 0;
		/// <summary>
		/// Adds a parameter with the supplied value and returns its name, numbered sequentially
		/// </summary>
		/// <param name="value">The value for the parameter</param>
		public string Parameter(object value)
		{
			//Get param name
			string paramName = Database.ParameterPrefix + "p" + _ParamIndex;
			// This increment is not atomic, so concurrent callers can produce the same name.
			_ParamIndex++;

			//Create parameter
			IDbDataParameter param = CreateParameter();
			param.ParameterName = paramName;
			param.Value = value;
			Parameters.Add(param);

			return paramName;
		}

		#endregion

		#endregion
	}
}
