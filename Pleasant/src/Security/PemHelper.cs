using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace Pleasant.Security
{
  /// <summary>
  /// Reads RSA private keys: PKCS#1 ("RSA PRIVATE KEY") or PKCS#8 ("PRIVATE KEY"), as PEM or DER.
  /// </summary>
  public static class PemHelper
  {
    public static RSAParameters ReadPemPrivateKey(string pem)
    {
      var match = Regex.Match(pem, "-----BEGIN (RSA )?PRIVATE KEY-----(.*?)-----END", RegexOptions.Singleline);
      if (!match.Success) throw new FormatException("No PEM private key found.");
      return ReadDerPrivateKey(Convert.FromBase64String(match.Groups[2].Value));
    }

    public static RSAParameters ReadDerPrivateKey(byte[] der)
    {
      var reader = new BinaryReader(new MemoryStream(der));
      Expect(reader, 0x30); Length(reader);
      Integer(reader); // version
      if (reader.PeekChar() == 0x30)
      {
        // PKCS#8: the algorithm, then the PKCS#1 key in an octet string.
        Expect(reader, 0x30); reader.ReadBytes(Length(reader));
        Expect(reader, 0x04); Length(reader);
        return ReadDerPrivateKey(reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position)));
      }
      var p = new RSAParameters { Modulus = Integer(reader), Exponent = Integer(reader), D = Integer(reader), P = Integer(reader), Q = Integer(reader) };
      p.DP = Integer(reader); p.DQ = Integer(reader); p.InverseQ = Integer(reader);
      // The CSP wants D as long as the modulus and the CRT values half as long.
      int size = p.Modulus.Length, half = (size + 1) / 2;
      p.D = Pad(p.D, size); p.P = Pad(p.P, half); p.Q = Pad(p.Q, half); p.DP = Pad(p.DP, half); p.DQ = Pad(p.DQ, half); p.InverseQ = Pad(p.InverseQ, half);
      return p;
    }

    private static void Expect(BinaryReader reader, byte tag)
    {
      if (reader.ReadByte() != tag) throw new FormatException("Not an RSA private key.");
    }

    private static int Length(BinaryReader reader)
    {
      int first = reader.ReadByte();
      if (first < 0x80) return first;
      return reader.ReadBytes(first & 0x7f).Aggregate(0, (length, b) => length << 8 | b);
    }

    private static byte[] Integer(BinaryReader reader)
    {
      Expect(reader, 0x02);
      var bytes = reader.ReadBytes(Length(reader));
      return bytes.Length > 1 && bytes[0] == 0 ? bytes.Skip(1).ToArray() : bytes;
    }

    private static byte[] Pad(byte[] value, int length) => value.Length >= length ? value : new byte[length - value.Length].Concat(value).ToArray();
  }
}
