using System;
using System.Collections.Generic;
using System.IO;

using Pleasant.Core;
using Pleasant.Watchers;

namespace BerryExtract.Data
{
    /// <summary>
    /// One record of a backup database. In the file a record is its database id (2 bytes, read by
    /// GetDatabaseId), its length (4 bytes) counting all that follows, the database version
    /// (1 byte), the record handle (2 bytes), the record's unique id (4 bytes), then its fields up
    /// to that length. Numbers are little-endian.
    /// </summary>
    public class IpdDatabaseRecord : WatcherBase
    {
        public IpdDatabaseRecord(int databaseId, Stream stream)
            : this(databaseId)
        {
            ParseStream(stream);
        }

        /// <summary>A record made by the program rather than read from a file; it has no fields.</summary>
        protected IpdDatabaseRecord(int databaseId)
        {
            DatabaseId = databaseId;
            Fields = new List<IpdDatabaseField>();
        }

        #region Data Members

        public int DatabaseId { get; protected set; }
        public int RecordLength { get; protected set; }
        public int DatabaseVersion { get; protected set; }
        public int RecordHandle { get; protected set; }
        public int UniqueId { get; protected set; }
        public List<IpdDatabaseField> Fields { get; protected set; }

        #endregion

        #region Parsing

        /// <summary>Reads the database id that starts a record, or gives -1 at the end of the stream.</summary>
        public static int GetDatabaseId(Stream stream)
        {
            byte[] data = new byte[2];
            if (stream.Read(data, 0, 2) < 2)
                return -1;
            return CoreConvert.GetUInt16(data, 0, false);
        }

        private void ParseStream(Stream stream)
        {
            byte[] data = new byte[4];
            stream.Read(data, 0, 4);
            RecordLength = CoreConvert.GetInteger(data, 0, false);
            long end = stream.Position + RecordLength;

            DatabaseVersion = stream.ReadByte();
            stream.Read(data, 0, 2);
            RecordHandle = CoreConvert.GetUInt16(data, 0, false);
            stream.Read(data, 0, 4);
            UniqueId = CoreConvert.GetInteger(data, 0, false);

            while (stream.Position < end)
            {
                Fields.Add(new IpdDatabaseField(stream));
            }
            stream.Position = end;
        }

        #endregion
    }
}
