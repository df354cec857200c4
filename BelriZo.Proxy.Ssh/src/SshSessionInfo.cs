using System;
using System.Linq;
using Pleasant.Core;

namespace BelriZo.Proxy.Ssh
{
    public sealed class SshSessionInfo
    {
        private SshSessionInfo(SshSessionType sessionType, string username, string sessionIdentifier)
        {
            SessionType = sessionType;
            Username = username;
            SessionIdentifier = sessionIdentifier;
        }

        public SshSessionType SessionType { get; }
        public string Username { get; }
        public string SessionIdentifier { get; }

        public static SshSessionInfo Parse(string rawUserName)
        {
            // Null or empty input returns null, which callers must treat as an unparseable login
            // name.
            if (string.IsNullOrEmpty(rawUserName))
            {
                return null;
            }

            // We need to be able to parse the username in order to determine what we're connecting to.

            // Form: <username>:<session id>
            // Can be used to start a proxy (if session id is valid) or a session playback (if valid).
            // Form: <username>:playback:<session id>
            // Can be used to start a session playback viewer
            var components = rawUserName.Split(':');
            // Empty parts are rejected, so "alice:", ":abc" and "alice::abc" all return null
            // rather than producing a blank user or session id.
            if (components.Any(string.IsNullOrEmpty))
            {
                return null;
            }

            // <username>:<session id> form
            if (components.Length == 2)
            {
                // Example: "alice:abc123" gives a proxy session for user "alice" with session id
                // "abc123".
                return new SshSessionInfo(SshSessionType.SshProxy, components[0], components[1]);
            }

            // <username>:playback:<session id>
            if (components.Length == 3 && components[1].ToLower() == "playback")
            {
                return new SshSessionInfo(SshSessionType.SshPlayback, components[0], components[2]);
            }

            return null;
        }

        /// <summary>
        /// Equality and the hash code use the same three values, so equal instances hash alike.
        /// </summary>
        public override bool Equals(object that)
        {
            return Op.Equals<SshSessionInfo, SshSessionType, string, string>(
                this,
                that,
                x => x.SessionType,
                x => x.Username,
                x => x.SessionIdentifier
            );
        }

        public override int GetHashCode()
        {
            return Op.GetHashCode(SessionType, Username, SessionIdentifier);
        }
    }
}
