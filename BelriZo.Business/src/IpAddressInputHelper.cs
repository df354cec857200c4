using System;
using System.Globalization;
using System.Linq;
using System.Net;

namespace BelriZo.Business
{
    /// <summary>
    /// Reads the client IP range of an IP filter rule: one address (10.0.0.1), a CIDR block (10.0.0.0/8) or a
    /// first-last range (10.0.0.1-10.0.0.20), IPv4 or IPv6. An IPv4 address mapped to IPv6 counts as the IPv4 one.
    /// </summary>
    public static class IpAddressInputHelper
    {
        public static bool IsInputValid(string input)
        {
            return Parse(input) != null;
        }

        /// <summary>
        /// True when the two ranges share an address; an invalid input, or ranges of different families, never do.
        /// </summary>
        public static bool DoInputsIntersect(string first, string second)
        {
            return Intersect(Parse(first), Parse(second));
        }

        public static bool DoesInputContainIp(string input, IPAddress ip)
        {
            var address = Bytes(ip);
            return Intersect(Parse(input), Tuple.Create(address, address));
        }

        private static bool Intersect(Tuple<byte[], byte[]> a, Tuple<byte[], byte[]> b)
        {
            return a != null && b != null && a.Item1.Length == b.Item1.Length && Compare(a.Item1, b.Item2) <= 0 && Compare(b.Item1, a.Item2) <= 0;
        }

        /// <summary>
        /// The first and last address of the range, or null when the input is none of the three forms.
        /// </summary>
        private static Tuple<byte[], byte[]> Parse(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            var range = input.Split('-');
            if (range.Length == 2)
            {
                var first = Address(range[0]);
                var last = Address(range[1]);
                return first != null && last != null && first.Length == last.Length && Compare(first, last) <= 0 ? Tuple.Create(first, last) : null;
            }

            var block = input.Split('/');
            var address = range.Length == 1 && block.Length <= 2 ? Address(block[0]) : null;
            if (address == null || block.Length == 1)
            {
                return address == null ? null : Tuple.Create(address, address);
            }

            int bits;
            if (!int.TryParse(block[1].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out bits) || bits > address.Length * 8)
            {
                return null;
            }

            var low = (byte[])address.Clone();
            var high = (byte[])address.Clone();
            for (var i = bits; i < address.Length * 8; i++)
            {
                low[i / 8] &= (byte)~(0x80 >> (i % 8));
                high[i / 8] |= (byte)(0x80 >> (i % 8));
            }
            return Tuple.Create(low, high);
        }

        /// <summary>
        /// An IPv4 address must be written with its four parts (IPAddress would read "10" as 0.0.0.10).
        /// </summary>
        private static byte[] Address(string text)
        {
            IPAddress address;
            text = text.Trim();
            return (text.Contains(':') || text.Split('.').Length == 4) && IPAddress.TryParse(text, out address) ? Bytes(address) : null;
        }

        private static byte[] Bytes(IPAddress address)
        {
            return (address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address).GetAddressBytes();
        }

        private static int Compare(byte[] a, byte[] b)
        {
            for (var i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return 0;
        }
    }
}
