using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using BelriZo.Proxy.Rdp.Helper;

namespace BelriZo.Proxy.Rdp
{
	/// <summary>
	/// NTLM sealing of the CredSSP messages (MS-NLMP 3.4.4.2: extended session security, key exchange,
	/// 128-bit keys). A side seals with the keys of its own direction and unseals with the other's; the RC4
	/// streams and sequence numbers of both directions advance with each message, so messages are taken in
	/// order. A sealed message goes on the wire as its 16-byte signature followed by the sealed data.
	/// </summary>
	public class SPNegoCipher
	{
		private readonly byte[] _sendSigningKey;
		private readonly byte[] _receiveSigningKey;
		private readonly RC4 _sendSeal;
		private readonly RC4 _receiveSeal;
		private uint _sendSequence;
		private uint _receiveSequence;

		/// <param name="exportedSessionKey">The session key the NTLM exchange agreed.</param>
		/// <param name="isClient">Whether this side is the one that authenticates (client-to-server).</param>
		public SPNegoCipher(byte[] exportedSessionKey, bool isClient)
		{
			var send = isClient ? "client-to-server" : "server-to-client";
			var receive = isClient ? "server-to-client" : "client-to-server";
			_sendSigningKey = Key(exportedSessionKey, send, "signing");
			_receiveSigningKey = Key(exportedSessionKey, receive, "signing");
			_sendSeal = new RC4(Key(exportedSessionKey, send, "sealing"));
			_receiveSeal = new RC4(Key(exportedSessionKey, receive, "sealing"));
		}

		public void Encrypt(byte[] message, out byte[] signature, out byte[] sealedMessage)
		{
			sealedMessage = _sendSeal.Encode(message);
			signature = Signature(_sendSigningKey, _sendSeal, _sendSequence++, message);
		}

		/// <summary>
		/// Unseals the data (without its signature) and gives the signature it should have come with.
		/// </summary>
		public void Decrypt(byte[] sealedMessage, out byte[] signature, out byte[] message)
		{
			message = _receiveSeal.Decode(sealedMessage);
			signature = Signature(_receiveSigningKey, _receiveSeal, _receiveSequence++, message);
		}

		private static byte[] Key(byte[] exportedSessionKey, string direction, string purpose)
		{
			using (var md5 = MD5.Create())
			{
				var magic = Encoding.ASCII.GetBytes("session key to " + direction + " " + purpose + " key magic constant\0");
				return md5.ComputeHash(ByteArray.Concatenate(exportedSessionKey, magic));
			}
		}

		private static byte[] Signature(byte[] signingKey, RC4 seal, uint sequence, byte[] message)
		{
			var sequenceBytes = BitConverter.GetBytes(sequence);
			using (var hmac = new HMACMD5(signingKey))
			{
				var checksum = hmac.ComputeHash(ByteArray.Concatenate(sequenceBytes, message)).Take(8).ToArray();
				return ByteArray.Concatenate(new byte[] { 1, 0, 0, 0 }, seal.Encode(checksum), sequenceBytes);
			}
		}
	}
}
