/*
 * Describes one phone message for CSV export: the column attributes set the export order
 * (direction, number, date, text), and the unattributed members are for other uses.
 */
using System;
using System.Collections.Generic;
using LINQtoCSV;

namespace BerryExtract.Data
{
	public interface IMessage
	{
		bool WasSent { get; }

		[CsvColumn(FieldIndex = 3)]
		DateTime? Date { get; }

		[CsvColumn(FieldIndex = 1)]
		string ToFromString { get; }

		IEnumerable<string> Numbers { get; }

		string Number { get; }

		[CsvColumn(Name = "Number", FieldIndex = 2)]
		string NumberOneLine { get; }

		[CsvColumn(Name = "Message", FieldIndex = 4)]
		string Text { get; }
	}
}
