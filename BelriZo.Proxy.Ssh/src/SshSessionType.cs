namespace BelriZo.Proxy.Ssh
{
    /// <summary>
    /// What a login name asks for: a proxied session to an entry's host, or the playback of a recorded one.
    /// </summary>
    public enum SshSessionType
    {
        SshProxy,
        SshPlayback
    }
}
