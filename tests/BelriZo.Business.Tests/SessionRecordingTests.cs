using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BelriZo.Business.Data;
using BelriZo.Business.SessionRecording;
using Xunit;

namespace BelriZo.Business.Tests
{
    public class SessionRecordingTests
    {
        /// <summary>A packet recorded after the recording was played back is added to the packets before it.</summary>
        [Fact]
        public void A_packet_added_after_playback_keeps_the_packets_before_it()
        {
            // A folder of its own for each run, removed in the finally block whatever the outcome.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "recording-" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                // A random AES key. The same record is reused below, so playback decrypts with the
                // same key.
                var record = new ProxySessionRecord { Key = new AesManaged().Key };
                var recording = RecordedSessionStream.FromDataModel(record, folder);
                recording.AddPacket(new ProxySessionPacket(Encoding.ASCII.GetBytes("first"), 0));
                // This packet is read before the next one is added, which is the playback-then-add
                // case under test.
                Assert.Equal("first", Encoding.ASCII.GetString(recording.GetNextPacket().DataBytes));
                recording.AddPacket(new ProxySessionPacket(Encoding.ASCII.GetBytes("second"), 10));

                // A second stream built from the same record and folder reads only what reached
                // the folder.
                var playback = RecordedSessionStream.FromDataModel(record, folder);
                Assert.Equal("first", Encoding.ASCII.GetString(playback.GetNextPacket().DataBytes));
                Assert.Equal("second", Encoding.ASCII.GetString(playback.GetNextPacket().DataBytes));
                // Null marks the end, after exactly the two packets.
                Assert.Null(playback.GetNextPacket());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
