using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// A unit of any quantity: a symbol, a dimension (the exponents of the base units m, kg, s, K,
	/// rad and $) and the converter that takes its values to the standard unit of that dimension.
	/// Two units are equal when they have one dimension and convert alike.
	/// </summary>
	public class UnitDynamic {
		private readonly string _symbol;

		internal SortedDictionary<string, int> Dimension { get; private set; }

		/// <summary>
		/// Converts a value in this unit into the standard unit, for example 1 ft into 0.3048 m.
		/// </summary>
		public UnitConverter ToStandardUnit { get; private set; }

		internal UnitDynamic(string symbol, SortedDictionary<string, int> dimension, UnitConverter toStandardUnit) {
			_symbol = symbol;
			Dimension = dimension;
			ToStandardUnit = toStandardUnit;
		}

		/// <summary>
		/// The unit of this dimension built from the base units alone, for example kg/m·s^2 for kPa.
		/// </summary>
		public UnitDynamic StandardUnit {
			get { return new UnitDynamic(DimensionSymbol(), Dimension, UnitConverter.IDENTITY); }
		}

		/// <summary>
		/// Throws ConversionException when the unit is of another dimension.
		/// </summary>
		public UnitConverter GetConverterTo(UnitDynamic unit) {
			if(DimensionSymbol() != unit.DimensionSymbol()) {
				throw new ConversionException(ToString() + " cannot be converted to " + unit);
			}
			return unit.ToStandardUnit.Inverse().Concatenate(ToStandardUnit);
		}

		/// <summary>
		/// The same unit typed as quantity Q.
		/// </summary>
		public Unit<Q> As<Q>() where Q : Quantity {
			return this as Unit<Q> ?? new Unit<Q>(_symbol, this);
		}

		public UnitDynamic Divide(UnitDynamic unit) {
			return Combine(unit, -1, _symbol + "/" + unit);
		}

		internal UnitDynamic Times(UnitDynamic unit) {
			return Combine(unit, 1, _symbol + "·" + unit);
		}

		public UnitDynamic Pow(int n) {
			decimal multiplier, divisor;
			Factors(out multiplier, out divisor);
			if(n < 0) {
				return new UnitDynamic(_symbol + "^" + n, Scale(n), MultiplyConverter.ValueOf(Power(divisor, -n), Power(multiplier, -n)));
			}
			return new UnitDynamic(_symbol + "^" + n, Scale(n), MultiplyConverter.ValueOf(Power(multiplier, n), Power(divisor, n)));
		}

		/// <summary>
		/// The unit whose n-th power is this one, for example m for m²; ConversionException when the
		/// dimension has no such root.
		/// </summary>
		public UnitDynamic Root(int n) {
			if(Dimension.Values.Any(e => e % n != 0)) {
				throw new ConversionException(ToString() + " has no root " + n);
			}
			decimal multiplier, divisor;
			Factors(out multiplier, out divisor);
			var factor = (decimal)Math.Pow((double)multiplier / (double)divisor, 1.0 / n);
			var dimension = new SortedDictionary<string, int>(StringComparer.Ordinal);
			foreach(var d in Dimension) { dimension[d.Key] = d.Value / n; }
			return new UnitDynamic(_symbol + "^(1/" + n + ")", dimension, MultiplyConverter.ValueOf(factor, 1m));
		}

		/// <summary>
		/// This unit times multiplier / divisor, for example a foot from the metre.
		/// </summary>
		internal UnitDynamic Times(decimal multiplier, decimal divisor) {
			return new UnitDynamic(_symbol, Dimension, ToStandardUnit.Concatenate(MultiplyConverter.ValueOf(multiplier, divisor)));
		}

		/// <summary>
		/// This unit shifted by offset, for example Celsius from kelvin.
		/// </summary>
		internal UnitDynamic Plus(double offset) {
			return new UnitDynamic(_symbol, Dimension, ToStandardUnit.Concatenate(new AddConverter(offset)));
		}

		internal static SortedDictionary<string, int> Base(string dimension) {
			var result = new SortedDictionary<string, int>(StringComparer.Ordinal);
			if(dimension != "") { result[dimension] = 1; }
			return result;
		}

		private UnitDynamic Combine(UnitDynamic unit, int sign, string symbol) {
			decimal multiplier, divisor, otherMultiplier, otherDivisor;
			Factors(out multiplier, out divisor);
			unit.Factors(out otherMultiplier, out otherDivisor);
			var dimension = new SortedDictionary<string, int>(Dimension, StringComparer.Ordinal);
			foreach(var d in unit.Dimension) {
				int exponent;
				dimension.TryGetValue(d.Key, out exponent);
				exponent += sign * d.Value;
				if(exponent == 0) { dimension.Remove(d.Key); }
				else { dimension[d.Key] = exponent; }
			}
			var converter = sign > 0
				? MultiplyConverter.ValueOf(multiplier * otherMultiplier, divisor * otherDivisor)
				: MultiplyConverter.ValueOf(multiplier * otherDivisor, divisor * otherMultiplier);
			return new UnitDynamic(symbol, dimension, converter);
		}

		private SortedDictionary<string, int> Scale(int n) {
			var dimension = new SortedDictionary<string, int>(StringComparer.Ordinal);
			if(n != 0) {
				foreach(var d in Dimension) { dimension[d.Key] = d.Value * n; }
			}
			return dimension;
		}

		private static decimal Power(decimal value, int n) {
			return Enumerable.Repeat(value, n).Aggregate(1m, (a, b) => a * b);
		}

		/// <summary>
		/// Only a unit that is a multiple of its standard unit takes part in products and powers.
		/// </summary>
		private void Factors(out decimal multiplier, out decimal divisor) {
			var converter = ToStandardUnit as MultiplyConverter;
			if(converter != null) {
				multiplier = converter.Multiplier;
				divisor = converter.Divisor;
			}
			else if(ToStandardUnit == UnitConverter.IDENTITY) {
				multiplier = divisor = 1m;
			}
			else {
				throw new ConversionException(ToString() + " is not a multiple of " + StandardUnit);
			}
		}

		private string DimensionSymbol() {
			Func<IEnumerable<KeyValuePair<string, int>>, string> join = parts => string.Join("·",
				parts.Select(d => Math.Abs(d.Value) == 1 ? d.Key : d.Key + "^" + Math.Abs(d.Value)));
			var over = join(Dimension.Where(d => d.Value < 0));
			var numerator = join(Dimension.Where(d => d.Value > 0));
			if(over == "") { return numerator; }
			return (numerator == "" ? "1" : numerator) + "/" + over;
		}

		public override bool Equals(object obj) {
			if(ReferenceEquals(this, obj)) { return true; }
			var unit = obj as UnitDynamic;
			return unit != null && DimensionSymbol() == unit.DimensionSymbol() && ToStandardUnit.Equals(unit.ToStandardUnit);
		}

		public override int GetHashCode() {
			return DimensionSymbol().GetHashCode();
		}

		public override string ToString() {
			return _symbol;
		}
	}
}
