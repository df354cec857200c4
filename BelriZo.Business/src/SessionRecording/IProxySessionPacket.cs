/*
 * One recorded session packet: timestamp, data bytes and their length, writable to a stream.
 */
using System.IO;

namespace BelriZo.Business.SessionRecording
{
    public interface IProxySessionPacket
    {
        int TimeStamp { get; }
        byte[] DataBytes{ get; }
        int DataLength { get; }

        void WritePacketToStream(Stream stream);
    }
}
