using System;
using System.IO;

namespace Pleasant.Core
{
	/// <summary>
	/// Writes a comma separated value (CSV) file row by row. A cell holding a comma, a quote or a
	/// line break is quoted, its quotes doubled; rows end with CRLF.
	/// </summary>
	public class CsvWriter : IDisposable
	{
		private static readonly char[] QuotedCharacters = { ',', '"', '\r', '\n' };
		private readonly TextWriter _writer;
		private bool _rowStarted;

		public CsvWriter(string fileName)
		{
			_writer = new StreamWriter(fileName);
		}

		public void WriteCell(string value)
		{
			if (_rowStarted)
			{
				_writer.Write(',');
			}
			_rowStarted = true;
			value = value ?? "";
			if (value.IndexOfAny(QuotedCharacters) >= 0)
			{
				value = "\"" + value.Replace("\"", "\"\"") + "\"";
			}
			_writer.Write(value);
		}

		public void EndRow()
		{
			_writer.Write("\r\n");
			_rowStarted = false;
		}

		public void Dispose()
		{
			_writer.Dispose();
		}
	}
}
