using System;
using System.Collections;
using System.Reflection;

namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// A decimal amount in a unit of any quantity. Measures compare by value whatever their units,
	/// so 1 m is greater than 50 cm.
	/// </summary>
	public class DecimalMeasureDynamic : IComparable {
		public Decimal Value { get; private set; }
		public UnitDynamic Unit { get; private set; }

		public DecimalMeasureDynamic(Decimal value, UnitDynamic unit) {
			Value = value;
			Unit = unit;
		}

		public Decimal ValueInDynamic(UnitDynamic unit) {
			if(unit.Equals(Unit)) { return Value; }
			return Unit.GetConverterTo(unit).Convert(Value);
		}

		/// <summary>
		/// A DecimalMeasure&lt;Q&gt; of the given quantity type, in its default unit when no unit is given.
		/// </summary>
		public static DecimalMeasureDynamic Create(Type quantityType, Decimal value, UnitDynamic unit = null) {
			return (DecimalMeasureDynamic)typeof(DecimalMeasureDynamic).GetMethod("Typed", BindingFlags.NonPublic | BindingFlags.Static)
				.MakeGenericMethod(quantityType)
				.Invoke(null, new object[] { value, unit ?? Quantity.GetDefaultUnit(quantityType) });
		}

		private static DecimalMeasure<Q> Typed<Q>(Decimal value, UnitDynamic unit) where Q : Quantity {
			return new DecimalMeasure<Q>(value, unit.As<Q>());
		}

		public int CompareTo(object obj) {
			if(obj == null) { return 1; }
			return Value.CompareTo(((DecimalMeasureDynamic)obj).ValueInDynamic(Unit));
		}

		public static bool operator <(DecimalMeasureDynamic left, DecimalMeasureDynamic right) {
			return Comparer.Default.Compare(left, right) < 0;
		}

		public static bool operator >(DecimalMeasureDynamic left, DecimalMeasureDynamic right) {
			return Comparer.Default.Compare(left, right) > 0;
		}
	}
}
