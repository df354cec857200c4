/*
 * Parses one record field from a stream: a two-byte length, a one-byte type code, then that many
 * data bytes, so each field consumes three bytes plus its length.
 */
using System;
using System.IO;

using Pleasant;
using Pleasant.Collections;
using Pleasant.Core;
using Pleasant.Extensions;

namespace BerryExtract.Data
{
    public class IpdDatabaseField
    {
        public IpdDatabaseField(Stream stream)
        {
            ParseStream(stream);
        }

        #region Data Members

        public int DataLength { get; protected set; }
        public int Type { get; protected set; }
        public Byte[] Data { get; protected set; }

        #endregion

        #region Parsing

        private void ParseStream(Stream stream)
        {
            // The buffer named nameLength holds the data length here. A length of 0 gives an empty
            // Data array.
            byte[] nameLength = new byte[2];
            stream.Read(nameLength, 0, 2);
            DataLength = (int)CoreConvert.GetUInt16(nameLength, 0, false);

            Type = (int)stream.ReadByte();

            Data = new byte[DataLength];
            stream.Read(Data, 0, DataLength);
        }

        #endregion
    }
}
