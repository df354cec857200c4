using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Renci.SshNet;
using Renci.SshNet.Common;

namespace BelriZo.Business.Tests
{
    /// <summary>
    /// An OpenSSH server of the test's own (Debian's openssh-server, .ci/run installs it) on a free loopback port, with
    /// its host key and configuration in a temporary folder, and an ordinary Unix account of the test's own (useradd,
    /// so the test runs as root, as CI does): bash as its login shell, the login banner (motd, last login) left on.
    /// Stopped, the account removed, on Dispose.
    /// </summary>
    public sealed class Sshd : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "sshd-" + Guid.NewGuid().ToString("N"));
        private readonly Process _process;

        public Sshd(string password)
        {
            UserName = "bz" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Run("/usr/sbin/useradd", "-m -s /bin/bash " + UserName, null);
            Run("/usr/sbin/chpasswd", "", UserName + ":" + password);
            Directory.CreateDirectory(_root);
            Directory.CreateDirectory("/run/sshd");
            Run("/usr/bin/ssh-keygen", "-q -t ed25519 -N \"\" -f " + _root + "/host_key", null);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            File.WriteAllText(Path.Combine(_root, "sshd_config"), string.Join("\n", "Port " + Port, "ListenAddress 127.0.0.1",
                "HostKey " + _root + "/host_key", "PidFile " + _root + "/sshd.pid", "UsePAM yes", "PasswordAuthentication yes",
                "KbdInteractiveAuthentication no", "AllowUsers " + UserName, ""));
            // -D keeps sshd in the foreground, so this process is the server. Its output is not taken: a login's own
            // process would hold it open after the server stops.
            _process = Process.Start(new ProcessStartInfo("/usr/sbin/sshd", "-D -f " + _root + "/sshd_config") { UseShellExecute = false });
            for (var tries = 0; ; tries++)
            {
                if (tries == 50 || _process.HasExited) throw new InvalidOperationException("sshd did not start");
                try
                {
                    using (new TcpClient("127.0.0.1", Port)) break;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public int Port { get; }

        public string UserName { get; }

        /// <summary>Whether the account logs in over SSH with that password.</summary>
        public bool CanLogIn(string password)
        {
            using (var client = new SshClient("127.0.0.1", Port, UserName, password))
            {
                try
                {
                    client.Connect();
                    return true;
                }
                catch (SshAuthenticationException)
                {
                    return false;
                }
            }
        }

        private static void Run(string name, string arguments, string input)
        {
            var tool = Process.Start(new ProcessStartInfo(name, arguments) { UseShellExecute = false, RedirectStandardInput = true });
            tool.StandardInput.Write(input ?? "");
            tool.StandardInput.Close();
            tool.WaitForExit();
            if (tool.ExitCode != 0) throw new InvalidOperationException(name + " failed");
        }

        public void Dispose()
        {
            if (!_process.HasExited) _process.Kill();
            _process.WaitForExit();
            Run("/usr/sbin/userdel", "-f -r " + UserName, null);
            try { Directory.Delete(_root, true); } catch (IOException) { }
        }
    }
}
