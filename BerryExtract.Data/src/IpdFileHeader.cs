/*
 * Parses the fixed start of an IPD stream: signature text, a line-feed character, a version byte
 * and a two-byte database count. It leaves the stream at the byte after the count, where callers
 * expect a zero separator.
 */
using System;
using System.IO;

using Pleasant;
using Pleasant.Collections;
using Pleasant.Core;
using Pleasant.Extensions;

namespace BerryExtract.Data
{
    public class IpdFileHeader
    {
        public IpdFileHeader(Stream stream)
        {
            ParseStream(stream);
        }

        #region Data Members

        public string HeaderText { get; protected set; }
        public char LineFeedChar { get; protected set; }
        public int Version { get; protected set; }
        public int DatabaseCount { get; protected set; }

        #endregion

        #region Parsing

        private void ParseStream(Stream stream)
        {
            HeaderText = string.Empty;
            // Only the length of this signature (37 characters) is used: that many bytes are read
            // into HeaderText one at a time and are never compared with it.
            string HEADER = "Inter@ctive Pager Backup/Restore File";
            for (int i = 0; i < HEADER.Length; ++i)
            {
                HeaderText += Convert.ToChar(stream.ReadByte());
            }

            LineFeedChar = Convert.ToChar(stream.ReadByte());

            Version = (int)stream.ReadByte();

            byte[] data = new byte[2];
            stream.Read(data, 0, 2);
            DatabaseCount = CoreConvert.GetUInt16(data, 0, true);
        }

        #endregion
    }
}
