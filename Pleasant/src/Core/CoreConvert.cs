using System;
using System.Linq;

namespace Pleasant.Core
{
	public static class CoreConvert
	{
		/// <summary>The four bytes of value, most significant first when bigEndian.</summary>
		public static byte[] GetBytes(int value, bool bigEndian) => Ordered(BitConverter.GetBytes(value), bigEndian);

		public static int GetInteger(byte[] data, int index, bool bigEndian) => BitConverter.ToInt32(Ordered(GetFragment(data, index, 4), bigEndian), 0);

		public static long GetLong(byte[] data, int index, bool bigEndian) => BitConverter.ToInt64(Ordered(GetFragment(data, index, 8), bigEndian), 0);

		public static ushort GetUInt16(byte[] data, int index, bool bigEndian) => BitConverter.ToUInt16(Ordered(GetFragment(data, index, 2), bigEndian), 0);

		/// <summary>A copy of length bytes of data from index on.</summary>
		public static byte[] GetFragment(byte[] data, int index, int length)
		{
			var fragment = new byte[length];
			Array.Copy(data, index, fragment, 0, length);
			return fragment;
		}

		// BitConverter works in the machine's order; swap when it differs from the one asked for.
		private static byte[] Ordered(byte[] bytes, bool bigEndian)
		{
			if (BitConverter.IsLittleEndian == bigEndian) Array.Reverse(bytes);
			return bytes;
		}

		/// <summary>
		/// null, or a boolean, or its text (true/false, 1/0, on/off, yes/no, in any case).
		/// </summary>
		/// <exception cref="ArgumentException">The value is none of these.</exception>
		public static bool? ToNullableBool(object value)
		{
			if (value == null || value is bool) return (bool?)value;
			switch (value.ToString().Trim().ToLowerInvariant())
			{
				case "true": case "1": case "on": case "yes": return true;
				case "false": case "0": case "off": case "no": return false;
				default: throw new ArgumentException("Not a boolean: " + value, nameof(value));
			}
		}

		/// <summary>
		/// Base64 text as bytes; lenient also takes text whose '=' padding is missing.
		/// </summary>
		public static byte[] FromBase64String(string text, bool lenient)
		{
			if (lenient)
			{
				text = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray()).TrimEnd('=');
				text = text.PadRight(text.Length + (4 - text.Length % 4) % 4, '=');
			}
			return Convert.FromBase64String(text);
		}

		/// <summary>
		/// The digits (most significant first) of the number written with digits in fromBase,
		/// written in toBase without leading zeros.
		/// </summary>
		public static int[] ConvertBase(int[] digits, int fromBase, int toBase)
		{
			var result = new System.Collections.Generic.List<int>();
			var number = digits.SkipWhile(d => d == 0).ToList();
			while (number.Count > 0)
			{
				// One long division by toBase: the quotient's digits replace the number, the remainder is the next digit.
				long remainder = 0;
				var quotient = new System.Collections.Generic.List<int>();
				foreach (var digit in number)
				{
					remainder = remainder * fromBase + digit;
					if (quotient.Count > 0 || remainder / toBase > 0) quotient.Add((int)(remainder / toBase));
					remainder %= toBase;
				}
				result.Add((int)remainder);
				number = quotient;
			}
			result.Reverse();
			return result.ToArray();
		}

		public static DateTime UnixTimestampToDateTime(long seconds) => new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds);
	}

	public static class CoreMath
	{
		public static int Pow(int value, int exponent) => Enumerable.Repeat(value, exponent).Aggregate(1, (a, b) => checked(a * b));

		public static long Pow(long value, int exponent) => Enumerable.Repeat(value, exponent).Aggregate(1L, (a, b) => checked(a * b));

		public static decimal Pow(decimal value, int exponent) =>
			exponent < 0 ? 1m / Pow(value, -exponent) : Enumerable.Repeat(value, exponent).Aggregate(1m, (a, b) => a * b);

		/// <summary>The number of bits needed to write value (0 for 0).</summary>
		public static int NumberOfBits(ulong value)
		{
			int bits = 0;
			for (; value != 0; value >>= 1) bits++;
			return bits;
		}

		/// <summary>Maps int onto uint keeping the order: int.MinValue to 0, int.MaxValue to uint.MaxValue.</summary>
		public static uint GetShiftedAbsolute(int value) => unchecked((uint)value ^ 0x80000000u);

		public static int GetUnshiftedAbsolute(uint value) => unchecked((int)(value ^ 0x80000000u));

		public static ulong GetShiftedAbsolute(long value) => unchecked((ulong)value ^ 0x8000000000000000ul);

		public static long GetUnshiftedAbsolute(ulong value) => unchecked((long)(value ^ 0x8000000000000000ul));

		/// <summary>Rounds toward zero to the decimal places.</summary>
		public static decimal RoundDown(decimal value, int decimalPlaces)
		{
			var factor = Pow(10m, decimalPlaces);
			return decimal.Truncate(value * factor) / factor;
		}

		public static int Clamp(int value, int min, int max) => Math.Max(min, Math.Min(max, value));
	}

	/// <summary>
	/// Equality and hash codes of objects by a set of their members.
	/// </summary>
	public static class Op
	{
		/// <summary>Whether other is a T whose members are equal to those of self.</summary>
		public static bool Equals<T>(T self, object other, params Func<T, object>[] members) =>
			other is T that && (ReferenceEquals(self, that) || members.All(m => object.Equals(m(self), m(that))));

		public static bool Equals<T, P1>(T self, object other, Func<T, P1> m1) => Equals<T>(self, other, x => m1(x));

		public static bool Equals<T, P1, P2>(T self, object other, Func<T, P1> m1, Func<T, P2> m2) =>
			Equals<T>(self, other, x => m1(x), x => m2(x));

		public static bool Equals<T, P1, P2, P3>(T self, object other, Func<T, P1> m1, Func<T, P2> m2, Func<T, P3> m3) =>
			Equals<T>(self, other, x => m1(x), x => m2(x), x => m3(x));

		public static bool Equals<T, P1, P2, P3, P4>(T self, object other, Func<T, P1> m1, Func<T, P2> m2, Func<T, P3> m3, Func<T, P4> m4) =>
			Equals<T>(self, other, x => m1(x), x => m2(x), x => m3(x), x => m4(x));

		/// <summary>A hash code of all the values, nulls included.</summary>
		public static int GetHashCode(params object[] values) =>
			values.Aggregate(17, (hash, value) => unchecked(hash * 31 + (value?.GetHashCode() ?? 0)));
	}
}
