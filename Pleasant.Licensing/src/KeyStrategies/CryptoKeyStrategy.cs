/*
 * Generates random license keys from a set of allowed characters and converts keys between a bare
 * uppercase form and a grouped display form. Generate draws cryptographic random bytes and maps
 * each byte to one allowed character. Normalize strips everything except ASCII letters and digits.
 * Denormalize cuts a clean key into groups sized by KeyFormat and joins them with KeyDelimiter.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Pleasant.Extensions;

namespace Pleasant.Licensing.KeyStrategies
{
    public sealed class CryptoKeyStrategy : IKeyStrategy
    {
        private readonly char[] _charMap;
        private readonly int _keyLength;

        public CryptoKeyStrategy(int keyLength = 25, string allowedCharacters = "ACDEFGHJKMNPQRTUVWXY34679")
        {
            // This check also rejects 4, so the smallest accepted length is 5.
            if (keyLength <= 4)
            {
                throw new ArgumentOutOfRangeException("keyLength", "Key length must must be at least 4");
            }
            _keyLength = keyLength;

            // Duplicate characters are dropped first, so the at-least-8 rule counts distinct
            // characters.
            _charMap = allowedCharacters.Distinct().ToArray();
            if (_charMap.Length < 8)
            {
                throw new ArgumentOutOfRangeException("allowedCharacters", "Must provide at least 8 unique allowed characters");
            }

            // The default display layout is five groups of five, which matches the default key
            // length of 25.
            KeyFormat = Enumerable.Repeat(5, 5).ToArray();
            KeyDelimiter = "-";
        }

        public int[] KeyFormat { get; set; }

        public string KeyDelimiter { get; set; }

        public int KeyLength
        {
            get { return _keyLength; }
        }

        public string Generate()
        {
            var buffer = new byte[_keyLength];
            var rng = new RNGCryptoServiceProvider();
            // Non-zero bytes range from 1 to 255, and the modulo below maps each byte to a
            // character. With the 25-character default, byte 26 gives index 1, which is 'C'.
            rng.GetNonZeroBytes(buffer);

            var key = new System.Text.StringBuilder(_keyLength);
            foreach (byte x in buffer)
            {
                key.Append(_charMap[x % _charMap.Length]);
            }
            return key.ToString();
        }

        public string Normalize(string dirtyKey)
        {
            // For example, "abcd-efgh" becomes "ABCDEFGH". Any character outside ASCII letters and
            // digits is removed.
            return System.Text.RegularExpressions.Regex.Replace(dirtyKey, "[^a-zA-Z0-9]", "").ToUpperInvariant();
        }

        public string Denormalize(string cleanKey)
        {
            string[] pieces = new string[KeyFormat.Length];
            int cursor = 0;
            for (int i = 0; i < KeyFormat.Length; i++)
            {
                var piece = KeyFormat[i];
                // Groups past the end of the key stay null and are dropped at the join, and the
                // last group is shortened when the key runs out. With a 5,5,5,5,5 format a
                // 12-character key becomes "AAAAA-BBBBB-CC". Characters beyond the format's total
                // length are left out.
                if (cursor < cleanKey.Length)
                {
                    if (cursor + piece > cleanKey.Length)
                    {
                        piece = cleanKey.Length - cursor;
                    }
                    pieces[i] = cleanKey.Substring(cursor, piece);
                    cursor += piece;
                }
            }

            return String.Join(KeyDelimiter, pieces.WhereNotNullOrEmpty());
        }
    }
}
