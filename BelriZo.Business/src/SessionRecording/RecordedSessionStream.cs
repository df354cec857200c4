/*
 * One recorded proxy session, backed by a file named after the record Id inside a SessionRecording
 * folder and read as a sequence of ProxySessionPacket entries. The file is loaded the first time
 * SessionStream is used, into an in-memory plain-text stream, and is decrypted with the record key
 * when one is present. Reads, skips and the Goto methods all move that one shared stream's
 * position. AddPacket rebuilds the plain text with the new packet added, encrypts it, rewrites the
 * whole file and drops the cached stream so the next access reloads from disk. Errors are logged
 * rather than thrown, and a failed load leaves SessionStream null, which the packet methods turn
 * into null or false.
 */
using BelriZo.Business.Data;
using Pleasant.Logging;
using System;
using System.IO;
using System.Text;

namespace BelriZo.Business.SessionRecording
{
    public class RecordedSessionStream : IRecordedSessionStream
    {
        #region constants
        public const string FolderName = "SessionRecording";
        #endregion

        #region static logger

        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        #endregion

        #region read-only properties

        public Guid Id { get; private set; }

        public ProxySessionType? Type { get; private set; }

        public string CredentialName { get; private set; }

        public string Username { get; private set; }

        public DateTimeOffset? TimeEnded { get; private set; }

        public DateTimeOffset? TimeStarted { get; private set; }

        public string FilePath { get; private set; }


        #endregion

        #region private variables
        /// <summary>
        /// Holds the decrypted contents. Null means not yet loaded, a failed load, or cleared by
        /// WriteToStream; in each case the next SessionStream access calls ReadFromStream again.
        /// </summary>
        private Stream _plainTextStream;

        /// <summary>
        /// The raw key bytes from the record, turned into a key string with Encoding.Default for
        /// both decryption and encryption. With a null key the file is read as plain bytes and
        /// cannot be written.
        /// </summary>
        private byte[] _key;
        #endregion

        #region computed properties

        public Stream SessionStream
        {
            get
            {
                // A failed load leaves the field null, so every access retries ReadFromStream and
                // may log the same error again.
                if (_plainTextStream == null)
                {
                    ReadFromStream();
                }
                return _plainTextStream;
            }
        }

        public long DataLength
        {
            get
            {
                // -1 means there is no path. Otherwise this is the length of the file on disk,
                // which is the encrypted size, not the plain-text size, when a key is used.
                if (FilePath == null)
                {
                    return -1;
                }
                using (var fileStream = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    return fileStream.Length;
                }
            }
        }

        #endregion

        #region construction/factory

        public static RecordedSessionStream FromDataModel(IProxySessionRecord model, string dataFolder)
        {
            // The SessionRecording folder is created here if needed, but the recording file is
            // not. The file name is the Id in hyphenated "D" format.
            var sessionRecordingFolder = Path.Combine(dataFolder, FolderName);
            if (!Directory.Exists(sessionRecordingFolder))
            {
                Directory.CreateDirectory(sessionRecordingFolder);
            }

            var recordedSessionStream = new RecordedSessionStream
            {
                Id = model.Id,
                FilePath = Path.Combine(sessionRecordingFolder, model.Id.ToString("D")),
                Type = model.Type,
                Username = model.Username,
                CredentialName = model.CredentialName,
                TimeStarted = model.TimeStarted,
                TimeEnded = model.TimeEnded,
                _key = model.Key
            };

            return recordedSessionStream;
        }

        #endregion

        #region IRecordedSessionStream

        public IProxySessionPacket GetNextPacket()
        {
            if (SessionStream == null)
            {
                return null;
            }
            // A clean end of stream already comes back as null from ReadPacketFromStream; only
            // other failures, such as a wrong marker, are logged here.
            try
            {
                return ProxySessionPacket.ReadPacketFromStream(SessionStream);
            }
            catch (Exception e)
            {
                Log.Error("Encountered unexpected error while reading Recorded Session file.", e);
            }

            return null;
        }

        public int? SkipNextPacket()
        {
            if (SessionStream == null)
            {
                return null;
            }
            try
            {
                return ProxySessionPacket.SkipPacketFromStream(SessionStream);
            }
            catch (Exception e)
            {
                Log.Error("Encountered unexpected error while reading Recorded Session file.", e);
            }

            return null;
        }

        /// <summary>
        /// Re-encrypts and rewrites the whole file on every packet: current plain text plus the new
        /// packet. The copy starts from the beginning, so packets already read are kept; nothing
        /// is written when the current plain text cannot be read.
        /// </summary>
        public void AddPacket(IProxySessionPacket packet)
        {
            var stream = new MemoryStream();

            if (SessionStream == null)
            {
                return;
            }
            SessionStream.Position = 0;
            SessionStream.CopyTo(stream);
            packet.WritePacketToStream(stream);
            // After a successful write the cached stream is dropped. The read position is lost,
            // and the next read starts again at the first packet.
            WriteToStream(stream.ToArray());
        }

        #endregion

        #region additional public functions and Properties

        public bool GotoPacketIndexPosition(int index)
        {
            if (SessionStream == null)
            {
                return false;
            }
            if (index < 0)
            {
                throw new ArgumentException("the input index should be positive.");
            }

            SessionStream.Position = 0;

            // Skips index whole packets from the start, so index 0 stays at the first packet. With
            // only two packets, index 3 fails on the third skip, leaving the stream at its end and
            // returning false.
            for (int i = 0; i < index; i++)
            {
                var timestamp = SkipNextPacket();
                if (timestamp == null)
                {
                    SessionStream.Seek(0, SeekOrigin.End);
                    return false;
                }
            }

            return true;
        }

        public bool GotoPacketTimePosition(int timestamp)
        {
            if (SessionStream == null)
            {
                return false;
            }
            if (timestamp < 0)
            {
                throw new ArgumentException("the input timestamp should be positive.");
            }

            SessionStream.Position = 0;
            long previousPosition;
            int? ts;
            // Scans for the first packet whose timestamp is at least the target, then rewinds to
            // that packet's start so GetNextPacket returns it. With timestamps 0, 500 and 1200 and
            // a target of 800, the loop stops after skipping the 1200 packet and goes back to
            // where it began.
            do
            {
                previousPosition = SessionStream.Position;
                ts = SkipNextPacket();
                if (ts == null)
                {
                    SessionStream.Seek(0, SeekOrigin.End);
                    return false;
                }
            } while (timestamp > ts);

            SessionStream.Position = previousPosition;

            return true;
        }


        #endregion

        #region file read/write functions

        private void ReadFromStream()
        {
            try
            {
                if (FilePath == null)
                {
                    throw new Exception("Recorded Session file not found.");
                }
                // An empty file gives an empty stream, no key gives a raw copy, and otherwise the
                // bytes are decrypted. Each branch leaves the stream at position 0.
                using (var fileStream = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.Read))
                {
                    if (fileStream.Length == 0)
                    {
                        _plainTextStream = new MemoryStream();
                    }
                    else if (_key == null)
                    {
                        _plainTextStream = new MemoryStream();
                        fileStream.CopyTo(_plainTextStream);
                        _plainTextStream.Position = 0;
                    }
                    else
                    {
                        var b = new byte[fileStream.Length];
                        fileStream.Read(b, 0, b.Length);
                        var keyString = Encoding.Default.GetString(_key);
                        var data = Pleasant.Security.Encryption.DecryptToBytes(keyString, b);

                        _plainTextStream = new MemoryStream(data);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Encountered unexpected error while reading Recorded Session file.", e);
            }
        }

        private void WriteToStream(byte[] plainTextBytes)
        {
            if (FilePath == null)
            {
                return;
            }
            try
            {
                // Without a key, the exception thrown here is caught and logged below, so neither
                // the file nor the cached stream changes.
                if (_key == null)
                {
                    throw new Exception("Missing encryption parameters.");
                }

                var keyString = Encoding.Default.GetString(_key);
                var data = Pleasant.Security.Encryption.EncryptToBytes(keyString, plainTextBytes);

                // FileMode.Create truncates any existing file, so the whole encrypted recording is
                // replaced in a single write.
                using (var fileStream = new FileStream(FilePath, FileMode.Create, FileAccess.Write))
                {
                    fileStream.Write(data, 0, data.Length);
                }
                _plainTextStream = null;   // whenever we write to the file we no longer want the _plainTextFile to take precedence
            }
            catch (Exception e)
            {
                Log.Error("Encountered unexpected error while writing Recorded Session file.", e);
            }

        }
        #endregion
    }
}
