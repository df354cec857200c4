using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace BerryExtract.Data.Tests
{
    /// <summary>Writes an .ipd backup byte by byte: header, database names, then records of fields.</summary>
    public class BackupBuilder
    {
        private readonly List<string> _databases = new List<string>();
        private readonly MemoryStream _records = new MemoryStream();

        public BackupBuilder(params string[] databases)
        {
            _databases.AddRange(databases);
        }

        /// <summary>
        /// Field layout: a 2-byte little-endian length, one type byte, then the data. For example,
        /// type 0x20 with "Ann\0" gives 04 00 20 41 6E 6E 00.
        /// </summary>
        public static byte[] Field(int type, byte[] data)
        {
            return LittleEndian(data.Length, 2).Concat(new[] { (byte)type }).Concat(data).ToArray();
        }

        public static byte[] Field(int type, string text)
        {
            // The text is written with a trailing NUL, and the length counts it.
            return Field(type, Encoding.ASCII.GetBytes(text + "\0"));
        }

        public BackupBuilder Record(string database, params byte[][] fields)
        {
            // Every record body starts with the same 1, 2-byte 7 and 4-byte 42 before its fields.
            var body = new byte[] { 1 }.Concat(LittleEndian(7, 2)).Concat(LittleEndian(42, 4)).Concat(fields.SelectMany(f => f)).ToArray();
            // The index comes from the constructor's order. A name not passed there gives -1,
            // written as FF FF.
            Write(_records, LittleEndian(_databases.IndexOf(database), 2), LittleEndian(body.Length, 4), body);
            return this;
        }

        public string Save()
        {
            var file = new MemoryStream();
            // The database count alone is written big-endian (the little-endian bytes reversed),
            // between a 2 byte and a 0 byte.
            Write(file, Encoding.ASCII.GetBytes("Inter@ctive Pager Backup/Restore File\n"), new byte[] { 2 }, Enumerable.Reverse(LittleEndian(_databases.Count, 2)).ToArray(), new byte[] { 0 });
            foreach (var name in _databases)
            {
                // The name length counts the terminating NUL.
                Write(file, LittleEndian(name.Length + 1, 2), Encoding.ASCII.GetBytes(name), new byte[] { 0 });
            }
            Write(file, _records.ToArray());
            var path = Path.Combine(Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N") + ".ipd");
            File.WriteAllBytes(path, file.ToArray());
            return path;
        }

        public static byte[] LittleEndian(long value, int length)
        {
            // Keeps only the low `length` bytes, lowest first. For example, 258 at length 2 gives
            // 02 01.
            return Enumerable.Range(0, length).Select(i => (byte)(value >> (8 * i))).ToArray();
        }

        private static void Write(Stream stream, params byte[][] parts)
        {
            foreach (var part in parts) stream.Write(part, 0, part.Length);
        }
    }
}
