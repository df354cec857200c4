// Stand-in for LINQtoCSV, which no registry serves: only the members BerryExtract.Data calls. It
// writes a sequence as CSV: a header line, then a line an item, the columns being the public
// properties of the sequence's item type (only those marked [CsvColumn] when the description
// enforces it), ordered by FieldIndex and titled by Name. Quoting is left to the served CsvHelper.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace LINQtoCSV
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class CsvColumnAttribute : Attribute
    {
        public CsvColumnAttribute()
        {
            FieldIndex = int.MaxValue;
        }

        public string Name { get; set; }
        public int FieldIndex { get; set; }
    }

    public class CsvFileDescription
    {
        public bool EnforceCsvColumnAttribute { get; set; }
    }

    public class CsvContext
    {
        public void Write<T>(IEnumerable<T> values, string fileName, CsvFileDescription fileDescription)
        {
            var columns = typeof(T).GetProperties().Concat(typeof(T).IsInterface ? typeof(T).GetInterfaces().SelectMany(i => i.GetProperties()) : new PropertyInfo[0])
                .Select(p => new { Property = p, Column = p.GetCustomAttribute<CsvColumnAttribute>() })
                .Where(c => c.Property.CanRead && c.Property.GetIndexParameters().Length == 0 && (c.Column != null || !fileDescription.EnforceCsvColumnAttribute))
                .OrderBy(c => c.Column == null ? int.MaxValue : c.Column.FieldIndex)
                .ToList();
            using (var writer = new StreamWriter(fileName))
            using (var csv = new CsvHelper.CsvWriter(writer, CultureInfo.CurrentCulture))
            {
                foreach (var column in columns)
                {
                    csv.WriteField(column.Column != null && column.Column.Name != null ? column.Column.Name : column.Property.Name);
                }
                csv.NextRecord();
                foreach (var value in values)
                {
                    foreach (var column in columns)
                    {
                        csv.WriteField(Convert.ToString(column.Property.GetValue(value, null), CultureInfo.CurrentCulture));
                    }
                    csv.NextRecord();
                }
            }
        }
    }
}
