/*
 * One timestamped chunk of recorded proxy session data, plus its binary layout in a recording
 * stream. The layout is a 'T' marker, a 32-bit timestamp, a 'D' marker, a 32-bit data length and
 * then the data bytes, written with BinaryWriter and read with BinaryReader. ReadPacketFromStream
 * and SkipPacketFromStream treat running out of stream as the end of the recording and return
 * null, while a wrong marker throws.
 */
using System;
using System.IO;

namespace BelriZo.Business.SessionRecording
{
    public class ProxySessionPacket
        : IProxySessionPacket
    {


        #region constants
        public const int PacketHeaderLength = 12;
        #endregion

        #region read-only properties

        public int TimeStamp
        {
            get; private set;
        }

        public byte[] DataBytes
        {
            get; private set;
        }

        public int DataLength
        {
            get { return DataBytes.Length; }
        }

        #endregion

        #region construction

        /// <summary>
        /// Only ReadPacketFromStream uses this constructor; it fills TimeStamp and DataBytes after
        /// parsing the header.
        /// </summary>
        private ProxySessionPacket()
        {
        }

        public ProxySessionPacket(byte[] data, int timestamp)
        {
            // The input array is copied, so later changes to the caller's buffer do not alter the
            // packet.
            var dataCopy = new byte[data.Length];
            data.CopyTo(dataCopy, 0);
            DataBytes = dataCopy;
            TimeStamp = timestamp;
        }
        #endregion

        #region IProxySessionPacket
        public void WritePacketToStream(Stream stream)
        {
            // Moving to the end makes every write an append, whatever position the stream had. The
            // writer is not disposed, because disposing it would also close the stream.
            stream.Position = stream.Length;
            var writer = new BinaryWriter(stream);
            writer.Write('T');
            writer.Write(TimeStamp);
            writer.Write('D');
            writer.Write(DataLength);
            writer.Write(DataBytes);
        }

        public static IProxySessionPacket ReadPacketFromStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            try
            {
                var reader = new BinaryReader(stream);
                var packet = new ProxySessionPacket();
                // Both markers are checked in order. A mismatch throws a plain Exception, which
                // the EndOfStreamException handler below does not catch, so it reaches the caller.
                var c = reader.ReadChar();
                if (c != 'T')
                {
                    throw new Exception("Stream is not in proper format");
                }

                packet.TimeStamp = reader.ReadInt32();

                c = reader.ReadChar();
                if (c != 'D')
                {
                    throw new Exception("Stream is not in proper format");

                }

                var dataLength = reader.ReadInt32();
                packet.DataBytes = new byte[dataLength];
                reader.Read(packet.DataBytes, 0, dataLength);

                return packet;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        public static int? SkipPacketFromStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            try
            {
                var reader = new BinaryReader(stream);
                var c = reader.ReadChar();
                if (c != 'T')
                {
                    throw new Exception("Stream is not in proper format");
                }

                var timestamp = reader.ReadInt32();

                c = reader.ReadChar();
                if (c != 'D')
                {
                    throw new Exception("Stream is not in proper format");
                }

                var dataLength = reader.ReadInt32();
                // The data is passed over by moving Position instead of being read.
                // GotoPacketIndexPosition and GotoPacketTimePosition use this to step through a
                // recording without copying packet data.
                stream.Position += dataLength;

                return timestamp;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        #endregion
    }
}
