/*
 * Generates keys from a new Guid as 32 uppercase hex digits and converts between that bare form
 * and the grouped 8-4-4-4-12 display form.
 */
using System;
using System.Linq;
using Pleasant.Extensions;

namespace Pleasant.Licensing.KeyStrategies
{
    public sealed class GuidKeyStrategy : IKeyStrategy
    {
        public GuidKeyStrategy()
        {
            KeyFormat = new[] { 8, 4, 4, 4, 12 };
            KeyDelimiter = "-";
        }

        public int[] KeyFormat { get; set; }

        public string KeyDelimiter { get; set; }

        public int KeyLength
        {
            // The "N" format has no hyphens or braces, which gives 32 characters.
            get { return Guid.Empty.ToString("N").Length; }
        }

        public string Generate()
        {
            // The Guid text is uppercased, so generated keys already match what Normalize
            // produces.
            return Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        public string Normalize(string dirtyKey)
        {
            return System.Text.RegularExpressions.Regex.Replace(dirtyKey, "[^a-zA-Z0-9]", "").ToUpperInvariant();
        }

        public string Denormalize(string cleanKey)
        {
            string[] pieces = new string[KeyFormat.Length];
            int cursor = 0;
            // A full 32-character key comes out in the usual Guid layout. A shorter key ends with
            // a partial group, and any groups it does not reach are omitted.
            for (int i = 0; i < KeyFormat.Length; i++)
            {
                var piece = KeyFormat[i];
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
