/*
 * Writes debug log lines for database transactions and commands. Each command logger picks
 * parameters by direction and passes them to ParameterLog, which turns them into a parameter
 * suffix added after the command text.
 */
using System;
using System.Data;
using System.Data.Common;
using Pleasant.Logging;

namespace MelveTec {
	public static class DatabaseLogger {
		/// <summary>
		/// A value longer than this is cut to its first 100 characters, then "..." is appended.
		/// </summary>
		const int ParameterTruncationLength = 100;

		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		public static void LogTransaction(string action) {
			Log.Debug("*** " + action + " transaction ***");
		}

		public static void LogCommandStart(DbCommand command) {
			// Start and error lines show only values sent in (Input, InputOutput).
			string parameters = ParameterLog(command, p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput);
			Log.Debug("Database Command Starting: " + command.CommandText + parameters);
		}

		public static void LogCommandEnd(DbCommand command) {
			// Completion lines show only values coming back (InputOutput, Output, ReturnValue).
			string outputs = ParameterLog(command, p => p.Direction == ParameterDirection.InputOutput || p.Direction == ParameterDirection.Output || p.Direction == ParameterDirection.ReturnValue);
			Log.Debug("Database Command Completed: " + command.CommandText + outputs);
		}

		public static void LogCommandException(DbCommand command, Exception ex) {
			string parameters = ParameterLog(command, p => p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput);
			Log.Debug("Database Command Error: " + command.CommandText + parameters + Environment.NewLine + ex.ToString());
		}

		private static string ParameterLog(DbCommand command, Func<DbParameter, bool> parameterFilter) {
			string result = " (Parameters: ";
			foreach(DbParameter p in command.Parameters) {
				if(parameterFilter(p)) {
					string direction = "";
					if(p.Direction == ParameterDirection.InputOutput) { direction = "(IN/OUT)"; }
					else if(p.Direction == ParameterDirection.Output) { direction = "(OUT)"; }
					else if(p.Direction == ParameterDirection.ReturnValue) { direction = "(RETURN)"; }

					// With a null name only the direction marker is written, with no "=" before
					// the value.
					if(p.ParameterName != null) {
						result += p.ParameterName + direction + "=";
					} else {
						result += direction;
					}
					// Null and DBNull are both written as NULL.
					if(p.Value == null || p.Value == DBNull.Value) {
						result += "NULL";
					} else {
						string value = p.Value.ToString();
						if(value.Length > ParameterTruncationLength) {
							value = value.Substring(0, ParameterTruncationLength) + "...";
						}
						result += value;
					}
				}
			}
			result += ")";
			// When no parameter passed the filter, the suffix is dropped, leaving just the command
			// text.
			if(result == " (Parameters: )") { result = ""; }

			return result;
		}
	}
}
