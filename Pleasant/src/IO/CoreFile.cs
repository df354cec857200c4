/*
 * Detects a text file's encoding from its leading byte-order mark and rewrites the file through a
 * string transformation. ModifyText relies on GuessEncoding, so the text is read and written back
 * with the same encoding, including its mark.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace Pleasant.IO
{
    public static class CoreFile
    {
        public static Encoding GuessEncoding(string file)
        {
            var fileContent = File.ReadAllBytes(file);
            // The first match in GetEncodings order wins, which matters where one mark is a prefix
            // of another, such as UTF-16 LE FF FE and UTF-32 LE FF FE 00 00.
            foreach (var encoding in Encoding.GetEncodings())
            {
                var preamble = encoding.GetEncoding().GetPreamble();
                // Encodings without a mark are skipped, and a file shorter than the mark cannot
                // match.
                if (preamble.Length > 0 && fileContent.Length >= preamble.Length)
                {
                    var preambleFromFile = fileContent.Take(preamble.Length).ToArray();
                    // Equal Base64 strings mean equal byte sequences.
                    if (Convert.ToBase64String(preambleFromFile) == Convert.ToBase64String(preamble))
                    {
                        return encoding.GetEncoding();
                    }
                }
            }
            // With no recognised byte-order mark the file is treated as UTF-8 without a mark.
            return new UTF8Encoding(false);
        }

        public static void ModifyText(string file, Func<string, string> operation)
        {
            var encoding = CoreFile.GuessEncoding(file);
            var content = File.ReadAllText(file, encoding);
            File.WriteAllText(file, operation(content), encoding);
        }
    }
}
