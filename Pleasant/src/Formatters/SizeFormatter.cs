/*
 * Turns a signed count into short text with a magnitude suffix. ByteSize picks powers of 1000 or
 * 1024 and appends a B unit, while GraduatedSize always uses powers of 1000 with letter suffixes.
 * Both take the floor of the logarithm of the absolute value to choose the suffix, divide by that
 * power, and then round.
 */
using System;
using Pleasant.Core;
using Pleasant.Extensions;

namespace Pleasant.Formatters
{
	public static class SizeFormatter
	{
		public static string ByteSize(long value, int decimalPlaces, bool use1024AsDivisor)
		{
			// long.MinValue is refused because Math.Abs of it overflows.
			if (value == long.MinValue)
			{
				throw new Exception("Value must be between Long.Max and Long.Min+1.");
			}

			var sizeSuffixes = new[] { "", "k", "M", "G", "T", "P" };
			int divisor = use1024AsDivisor ? 1024 : 1000;
			// Example: 1536 with divisor 1024 gives a log of about 1.06, so index 1 and 1.5 is
			// shown with k. Zero skips the logarithm, and values past the last suffix are held at
			// P.
			int index = value == 0 ? 0 : CoreMath.Clamp(decimal.ToInt32(CoreMath.RoundDown((decimal)Math.Log(Math.Abs(value), divisor), 0)), 0, sizeSuffixes.Length - 1);
			double adjustedSize = Math.Round(value / Math.Pow(divisor, index), decimalPlaces);
			string resultValue = index == 0 ? adjustedSize.ToString() : adjustedSize.ToStringKeepZeros(decimalPlaces);
			return resultValue + " " + sizeSuffixes[index] + "B";
		}

		public static string GraduatedSize(long value, int decimalPlaces)
		{
			return GraduatedSize(value, decimalPlaces, false);
		}

		public static string GraduatedSize(long value, int decimalPlaces, bool addDecimalForSingleDigit)
		{
			if (value == long.MinValue)
			{
				throw new Exception("Value must be between Long.Max and Long.Min+1.");
			}

			var bigNumbers = new[] {"", "K", "M", "B", "T", "Q"};
			int bigNumberIndex = value == 0 ? 0 : CoreMath.Clamp(decimal.ToInt32(CoreMath.RoundDown((decimal)Math.Log(Math.Abs(value), 1000), 0)), 0, bigNumbers.Length - 1);
			double scaledStatistic = value / Math.Pow(1000, bigNumberIndex);
			// Example: 7400 with zero places scales to 7.4, which rounds below 10, so one extra
			// place gives 7.4 K instead of 7 K.
			if (addDecimalForSingleDigit && Math.Round(scaledStatistic, decimalPlaces + 1) < 10)
			{
				++decimalPlaces;
			}
			double roundedStatistic = Math.Round(scaledStatistic, decimalPlaces);
			string stringResult = bigNumberIndex == 0 ? roundedStatistic.ToString() : roundedStatistic.ToStringKeepZeros(decimalPlaces);
			return stringResult + " " + bigNumbers[bigNumberIndex];
		}
	}
}
