using System;
using System.Linq;
using System.Text;
using BelriZo.Proxy.Rdp.CredSSP;
using BelriZo.Proxy.Rdp.Helper;
using Xunit;

namespace BelriZo.Proxy.Rdp.Tests
{
    public class RdpProxyTests
    {
        private static byte[] Hex(string hex) => Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();

        [Fact]
        public void RC4_gives_the_published_keystream_and_a_second_instance_decodes()
        {
            Assert.Equal("BBF316E8D940AF0AD3", ByteArray.ToHexString(new RC4(Encoding.ASCII.GetBytes("Key")).Encode(Encoding.ASCII.GetBytes("Plaintext"))));
            // The stream goes on across calls: "Attack at dawn" sealed in two pieces gives the same bytes.
            var rc4 = new RC4(Encoding.ASCII.GetBytes("Secret"));
            var sealedText = ByteArray.Concatenate(rc4.Encode(Encoding.ASCII.GetBytes("Attack")), rc4.Encode(Encoding.ASCII.GetBytes(" at dawn")));
            Assert.Equal("45A01F645FC35B383552544B9BF5", ByteArray.ToHexString(sealedText));
            Assert.Equal("Attack at dawn", Encoding.ASCII.GetString(new RC4(Encoding.ASCII.GetBytes("Secret")).Decode(sealedText)));
        }

        [Fact]
        public void The_netbios_name_is_the_domains_first_label_in_upper_case()
        {
            Assert.Equal("CORP", DomainNameHelper.GetNetbiosNameForDomain("corp.example.com"));
            Assert.Equal("ABCDEFGHIJKLMNO", DomainNameHelper.GetNetbiosNameForDomain("abcdefghijklmnopq.local"));
            Assert.Equal("", DomainNameHelper.GetNetbiosNameForDomain(""));
        }

        [Fact]
        public void Sealing_gives_the_NTLM_specification_example()
        {
            // MS-NLMP 4.2.4.4: random session key 0x55 repeated, "Plaintext" in UTF-16.
            var cipher = new SPNegoCipher(Enumerable.Repeat((byte)0x55, 16).ToArray(), true);
            cipher.Encrypt(Encoding.Unicode.GetBytes("Plaintext"), out var signature, out var sealedMessage);
            Assert.Equal("54E50165BF1936DC996020C1811B0F06FB5F", ByteArray.ToHexString(sealedMessage));
            Assert.Equal("010000007FB38EC5C55D497600000000", ByteArray.ToHexString(signature));
        }

        [Fact]
        public void The_login_and_the_public_key_sealed_by_one_side_are_read_by_the_other()
        {
            var key = Enumerable.Range(1, 16).Select(i => (byte)i).ToArray();
            var client = new SPNegoCipher(key, true);
            var server = new SPNegoCipher(key, false);

            var sentKey = new PubKeyAuth(client, new byte[] { 0x30, 0x82, 1, 2, 3 }).Build();
            Assert.Equal(new byte[] { 0x30, 0x82, 1, 2, 3 }, new PubKeyAuth(sentKey, server).CertificateDump);

            var sent = new AuthInfo(client, new TSCredentials("CORP", "alice", "s3cret")).Build();
            var received = new AuthInfo(server, sent).Credentials;
            Assert.Equal("CORP", received.DomainName);
            Assert.Equal("alice", received.UserName);
            Assert.Equal("s3cret", received.Password);
        }
    }
}
