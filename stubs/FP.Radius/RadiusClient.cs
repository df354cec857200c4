// Stand-in for FP.Radius (not served here): sends a request over UDP and takes the first answer to it whose
// Response Authenticator checks out against the shared secret.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace FP.Radius
{
    public class RadiusClient
    {
        private readonly string _hostName;
        private readonly string _sharedSecret;
        private readonly int _timeout;
        private readonly uint _authPort;

        /// <summary>The accounting port is kept for the caller's sake; only authentication is sent.</summary>
        public RadiusClient(string hostName, string sharedSecret, int timeout, uint authPort, uint acctPort)
        {
            _hostName = hostName;
            _sharedSecret = sharedSecret;
            _timeout = timeout;
            _authPort = authPort;
        }

        /// <summary>The answer, or null when none came within the timeout in as many tries.</summary>
        public RadiusPacket SendAndReceivePacket(RadiusPacket packet, int retries)
        {
            var address = Dns.GetHostAddresses(_hostName).OrderBy(x => x.AddressFamily != AddressFamily.InterNetwork).First();
            var endpoint = new IPEndPoint(address, (int)_authPort);
            var data = packet.GetBytes();
            using (var udp = new UdpClient(address.AddressFamily))
            {
                udp.Client.ReceiveTimeout = _timeout;
                for (var i = 0; i < retries; i++)
                {
                    udp.Send(data, data.Length, endpoint);
                    try
                    {
                        var remote = new IPEndPoint(IPAddress.Any, 0);
                        var received = udp.Receive(ref remote);
                        var response = RadiusPacket.Parse(received);
                        if (response != null && response.Identifier == packet.Identifier
                            && RadiusPacket.ComputeResponseAuthenticator(received.Take(received[2] << 8 | received[3]).ToArray(), packet.Authenticator, _sharedSecret).SequenceEqual(response.Authenticator))
                        {
                            return response;
                        }
                    }
                    catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
                    {
                    }
                }
            }
            return null;
        }
    }
}
