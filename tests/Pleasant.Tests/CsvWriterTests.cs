using System.IO;
using Pleasant.Core;
using Xunit;

namespace Pleasant.Tests
{
    public class CsvWriterTests
    {
        [Fact]
        public void Cells_with_commas_quotes_or_line_breaks_are_quoted_and_rows_end_with_crlf()
        {
            var file = Path.GetTempFileName();
            using (var writer = new CsvWriter(file))
            {
                writer.WriteCell("Name");
                writer.WriteCell("Note");
                writer.EndRow();
                writer.WriteCell("Smith, John");
                writer.WriteCell("said \"hi\"\nthen left");
                writer.WriteCell(null);
                writer.EndRow();
            }

            // The null cell writes nothing but keeps its comma. Quotes are doubled, and the
            // embedded \n stays inside the quoted cell, while rows end with \r\n.
            Assert.Equal("Name,Note\r\n\"Smith, John\",\"said \"\"hi\"\"\nthen left\",\r\n", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}
