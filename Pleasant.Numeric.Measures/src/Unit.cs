namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// A unit of quantity Q. A number times a unit gives a measure, for example 5m * SI.Metre.
	/// </summary>
	public class Unit<Q> : UnitDynamic where Q : Quantity {
		/// <summary>
		/// A base unit: the symbol names its own dimension, and an empty symbol is dimensionless.
		/// </summary>
		internal Unit(string symbol) : base(symbol, Base(symbol), UnitConverter.IDENTITY) {
		}

		/// <summary>
		/// The dimension and conversion of unit under another symbol.
		/// </summary>
		internal Unit(string symbol, UnitDynamic unit) : base(symbol, unit.Dimension, unit.ToStandardUnit) {
		}

		public static DecimalMeasure<Q> operator *(decimal value, Unit<Q> unit) {
			return new DecimalMeasure<Q>(value, unit);
		}

		public static DoubleMeasure<Q> operator *(double value, Unit<Q> unit) {
			return new DoubleMeasure<Q>(value, unit);
		}
	}
}
