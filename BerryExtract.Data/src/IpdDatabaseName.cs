/*
 * Reads one database name entry: a two-byte length followed by that many bytes, which are decoded
 * as ASCII through CoreConvert.GetFragment. The stream advances by two bytes plus NameLength.
 */
using System.Text;
using System.IO;

using Pleasant;
using Pleasant.Collections;
using Pleasant.Core;
using Pleasant.Extensions;

namespace BerryExtract.Data
{
    public class IpdDatabaseName
    {           
        public IpdDatabaseName(Stream stream)
        {
            ParseStream(stream);
        }

        #region Data Members

        public int NameLength { get; protected set; }
        public string Name { get; protected set; }

        #endregion

        #region Parsing

        private void ParseStream(Stream stream)
        {
            byte[] nameLength = new byte[2];
            stream.Read(nameLength, 0, 2);
            this.NameLength = (int)CoreConvert.GetUInt16(nameLength, 0, false);

            // The two-byte buffer is replaced by one of NameLength bytes. All of those bytes are
            // consumed from the stream, whatever part of them GetFragment keeps for Name.
            nameLength = new byte[this.NameLength];
            stream.Read(nameLength, 0, this.NameLength);
            this.Name = System.Text.Encoding.ASCII.GetString(CoreConvert.GetFragment(nameLength, 0, this.NameLength - 1));
        }

        #endregion
    }
}
