// Stand-in for FP.Radius (not served here): a RADIUS packet (RFC 2865 section 3): code, identifier, length,
// authenticator and attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace FP.Radius
{
    public class RadiusPacket
    {
        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();
        private readonly List<RadiusAttribute> _attributes = new List<RadiusAttribute>();

        public RadiusPacket(RadiusCode packetType)
        {
            PacketType = packetType;
            var id = new byte[1];
            Random.GetBytes(id);
            Identifier = id[0];
            Authenticator = new byte[16];
        }

        public RadiusCode PacketType { get; private set; }

        public byte Identifier { get; private set; }

        public byte[] Authenticator { get; private set; }

        public void SetAttribute(RadiusAttribute attribute)
        {
            _attributes.Add(attribute);
        }

        /// <summary>
        /// A request's authenticator is random; a response's is MD5(code, identifier, length, the request's
        /// authenticator, attributes, secret).
        /// </summary>
        public void SetAuthenticator(string sharedSecret, byte[] requestAuthenticator)
        {
            if (requestAuthenticator == null)
            {
                Random.GetBytes(Authenticator);
            }
            else
            {
                Authenticator = ComputeResponseAuthenticator(GetBytes(), requestAuthenticator, sharedSecret);
            }
        }

        internal byte[] GetBytes()
        {
            var attributes = _attributes.SelectMany(x => x.GetBytes()).ToArray();
            var length = 20 + attributes.Length;
            return new[] { (byte)PacketType, Identifier, (byte)(length >> 8), (byte)length }
                .Concat(Authenticator).Concat(attributes).ToArray();
        }

        internal static byte[] ComputeResponseAuthenticator(byte[] packet, byte[] requestAuthenticator, string sharedSecret)
        {
            using (var md5 = MD5.Create())
            {
                return md5.ComputeHash(packet.Take(4).Concat(requestAuthenticator).Concat(packet.Skip(20))
                    .Concat(Encoding.UTF8.GetBytes(sharedSecret)).ToArray());
            }
        }

        /// <summary>A received packet; null when its length fields do not hold together.</summary>
        internal static RadiusPacket Parse(byte[] data)
        {
            if (data.Length < 20 || (data[2] << 8 | data[3]) > data.Length)
                return null;
            var length = data[2] << 8 | data[3];
            var packet = new RadiusPacket((RadiusCode)data[0]) { Identifier = data[1], Authenticator = data.Skip(4).Take(16).ToArray() };
            for (var i = 20; i < length; i += data[i + 1])
            {
                if (i + 1 >= length || data[i + 1] < 2 || i + data[i + 1] > length)
                    return null;
                packet._attributes.Add(new RadiusAttribute((RadiusAttributeType)data[i], data.Skip(i + 2).Take(data[i + 1] - 2).ToArray()));
            }
            return packet;
        }
    }
}
