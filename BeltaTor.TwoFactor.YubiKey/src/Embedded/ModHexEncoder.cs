using System.Linq;
using System.Text;

namespace BeltaTor.TwoFactor.YubiKey.Embedded
{
    /// <summary>
    /// ModHex, the hexadecimal digits a YubiKey types: "cbdefghijklnrtuv" for 0 to f, high nibble
    /// first. A key typing into a Dvorak layout gives "jxe.uidchtnbpygk" instead; text holding one
    /// of Dvorak's own characters (x . p y) is read with that alphabet.
    /// </summary>
    public static class ModHexEncoder
    {
        private const string ModHexAlphabet = "cbdefghijklnrtuv";
        private const string DvorakAlphabet = "jxe.uidchtnbpygk";

        public static string Encode(byte[] data)
        {
            var result = new StringBuilder(data.Length * 2);
            foreach (var b in data)
            {
                result.Append(ModHexAlphabet[b >> 4]).Append(ModHexAlphabet[b & 0xf]);
            }
            return result.ToString();
        }

        public static byte[] Decode(string modHex)
        {
            var dvorak = modHex.Any(c => "x.py".IndexOf(c) >= 0);
            var alphabet = dvorak ? DvorakAlphabet : ModHexAlphabet;
            if (modHex.Length % 2 != 0)
            {
                throw dvorak ? new DvorakEncodingException("Odd number of characters") : new ModHexEncodingException("Odd number of characters");
            }

            var result = new byte[modHex.Length / 2];
            for (var i = 0; i < modHex.Length; i++)
            {
                var value = alphabet.IndexOf(modHex[i]);
                if (value < 0)
                {
                    var message = string.Format("Invalid character '{0}' at position {1}", modHex[i], i);
                    throw dvorak ? new DvorakEncodingException(message) : new ModHexEncodingException(message);
                }
                result[i / 2] |= (byte)(i % 2 == 0 ? value << 4 : value);
            }
            return result;
        }
    }
}
