/*
 * Reads a stream into memory and reports how many bytes are left. Both copy helpers read from the
 * source's current position to its end and leave the source there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Pleasant.Extensions
{
    public static class StreamExtensions
    {
        public static byte[] CopyToByteArray(this Stream stream)
        {
            var memoryStream = new MemoryStream();
            stream.CopyTo(memoryStream);
            // ToArray returns only the written bytes, not the unused buffer capacity.
            return memoryStream.ToArray();
        }

        /// <summary>The rest of the stream in memory, positioned at its start.</summary>
        public static MemoryStream ReadToMemoryStream(this Stream stream)
        {
            var memoryStream = new MemoryStream();
            stream.CopyTo(memoryStream);
            // Rewinding lets the caller read the copied data at once.
            memoryStream.Position = 0;
            return memoryStream;
        }

        public static long Remaining(this Stream stream)
        {
            // Needs a seekable stream, because Length and Position are read.
            return stream.Length - stream.Position;
        }
    }
}
