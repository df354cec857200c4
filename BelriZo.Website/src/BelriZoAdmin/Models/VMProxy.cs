/*
 * Settings for a proxy page: on/off flags for SSH, HTTP, RDP and MSSQL proxying, a button flag,
 * session recording, host and ports, and RDP links.
 */
namespace BelriZoAdmin.Models
{
    public class VMProxy
    {
        public bool EnableProxyButton { get; set; }

        public bool IsSshProxyOn { get; set; }

        public bool IsHttpProxyOn { get; set; }

        public bool IsRdpProxyOn { get; set; }

        public bool IsMssqlProxyOn { get; set; }

        public string RdpProxyAddress { get; set; }

        public bool SshSessionRecording { get; set; }

        public int Port { get; set; }

        public string Host { get; set; }

        public int SshPort { get; set; }

        /// <summary>
        /// The SSH server key fingerprint is kept in two hash forms, MD5 and SHA-1, as plain
        /// strings with no format check.
        /// </summary>
        public string SshServerKeyMD5 { get; set; }

        public string SshServerKeySHA1 { get; set; }

        public int MssqlPort { get; set; }

        public string RdpClientDownloadUrl { get; set; }
    }
}
