using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Pleasant.Net.Mail.Tests
{
    /// <summary>
    /// A plain SMTP server on loopback for the tests: it answers one client at a time, offers no
    /// extensions (no STARTTLS, no AUTH) and keeps the commands and message data it received.
    /// </summary>
    public sealed class LoopbackSmtpServer : IDisposable
    {
        private readonly TcpListener _listener;
        private readonly Thread _thread;

        public readonly List<string> Commands = new List<string>();
        public readonly List<string> Messages = new List<string>();
        public int Connections;

        public LoopbackSmtpServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            // Starting here means the port is already listening when the constructor returns and a
            // test connects.
            _listener.Start();
            // As a background thread, one blocked in AcceptTcpClient does not keep the test
            // process alive.
            _thread = new Thread(Serve) { IsBackground = true };
            _thread.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = _listener.AcceptTcpClient())
                    {
                        // Tests read Connections from another thread.
                        Interlocked.Increment(ref Connections);
                        Converse(client.GetStream());
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Converse(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            // SMTP clients wait for this greeting before sending anything.
            writer.WriteLine("220 localhost ESMTP");
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                lock (Commands) Commands.Add(line);
                // The verb is the first word, without regard to case. "MAIL FROM:<a@b>" gives
                // MAIL.
                var verb = line.Split(' ')[0].ToUpperInvariant();
                if (verb == "DATA")
                {
                    writer.WriteLine("354 go ahead");
                    var data = new StringBuilder();
                    // A line holding only "." ends the data. Other lines are kept as read,
                    // including dot-stuffed ones.
                    while ((line = reader.ReadLine()) != null && line != ".")
                        data.AppendLine(line);
                    lock (Messages) Messages.Add(data.ToString());
                    writer.WriteLine("250 queued");
                }
                else if (verb == "QUIT")
                {
                    writer.WriteLine("221 bye");
                    return;
                }
                else if (verb == "EHLO" || verb == "HELO" || verb == "MAIL" || verb == "RCPT" || verb == "RSET" || verb == "NOOP")
                    writer.WriteLine("250 ok");
                else
                    writer.WriteLine("502 not implemented");
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }
    }
}
