using System;
using System.Linq;
using Pleasant.Core;

namespace Pleasant.Conversion
{
	public static class NullableConverter
	{
		/// <summary>null for null, DBNull or empty text; else the value as an int.</summary>
		public static int? ToNullableInt(object value) =>
			value == null || value is DBNull || value as string == "" ? (int?)null : Convert.ToInt32(value);

		/// <summary>null for null, DBNull or empty text; else the value as a long.</summary>
		public static long? ToNullableLong(object value) =>
			value == null || value is DBNull || value as string == "" ? (long?)null : Convert.ToInt64(value);

		/// <summary>
		/// null for null, DBNull or empty text; a number is true unless 0, and text reads
		/// YES/NO, Y/N, TRUE/FALSE or 1/0 (as databases report flags).
		/// </summary>
		public static bool? ToNullableBool(object value)
		{
			if (value == null || value is DBNull || value as string == "")
				return null;
			if (value is bool)
				return (bool)value;
			var text = value as string;
			if (text == null)
				return Convert.ToInt64(value) != 0;
			switch (text.Trim().ToUpperInvariant())
			{
				case "YES": case "Y": case "TRUE": case "1":
					return true;
				case "NO": case "N": case "FALSE": case "0":
					return false;
			}
			throw new FormatException("Not a boolean: " + text);
		}

		/// <summary>ToNullableBool, with false for no value.</summary>
		public static bool ToBool(object value) => ToNullableBool(value) ?? false;

		/// <summary>A setting's text as a flag (as ToNullableBool reads it); null when it is missing.</summary>
		public static bool? ToNullableBool(this string value) => ToNullableBool((object)value);
	}

	public static class ByteArrayConverter
	{
		/// <summary>The bytes written as hexadecimal digits, two a byte.</summary>
		public static byte[] FromHexString(string hex) =>
			Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();

		/// <summary>The two bytes at offset as an unsigned number, least significant first.</summary>
		public static ushort GetUInt16(byte[] data, int offset) => CoreConvert.GetUInt16(data, offset, false);

		/// <summary>The four bytes at offset as an unsigned number, least significant first.</summary>
		public static uint GetUInt(byte[] data, int offset) => unchecked((uint)CoreConvert.GetInteger(data, offset, false));
	}
}
