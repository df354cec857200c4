using System;
using System.IO;
using BelriZo.Business.Data;
namespace BelriZo.Business.SessionRecording {
    /// <summary>
    /// Sequential reader over a recorded session file. GetNextPacket, SkipNextPacket and the Goto
    /// members all move one shared position, so interleaving callers will disturb each other.
    /// SessionStream is owned by whoever obtained this object and must be disposed by them.
    /// </summary>
    public interface IRecordedSessionStream {
        IProxySessionPacket GetNextPacket();

        /// <summary>
        /// Same as GetNextPacket, but the underlying filestream position is advanced.
        /// </summary>
        /// <returns></returns>
        int? SkipNextPacket();

        /// <summary>
        /// Manually append a packet. (used for secure deactivation)
        /// </summary>
        /// <param name="packet"></param>
        void AddPacket(IProxySessionPacket packet);

        /// <summary>
        /// Goes to the position of the given packet index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        bool GotoPacketIndexPosition(int index);

        /// <summary>
        /// Goes to the position of the given timestamp.
        /// </summary>
        /// <param name="timestamp"></param>
        /// <returns></returns>
        bool GotoPacketTimePosition(int timestamp);

        /// <summary>
        /// The nullable Type, TimeStarted and TimeEnded allow for records that are incomplete. For
        /// example, TimeEnded may be empty while a session is still being recorded.
        /// </summary>
        Guid Id { get; }
        ProxySessionType? Type { get; }
        string CredentialName { get; }
        string Username { get; }
        DateTimeOffset? TimeEnded { get; }
        DateTimeOffset? TimeStarted { get; }
        string FilePath { get; }
        Stream SessionStream { get; }
        long DataLength { get; }
    }
}
