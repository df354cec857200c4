using System;
using System.Collections;
using System.Reflection;

namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// A double amount in a unit of any quantity. Measures compare by value whatever their units,
	/// so 1 m is greater than 50 cm.
	/// </summary>
	public class DoubleMeasureDynamic : IComparable {
		public double Value { get; private set; }
		public UnitDynamic Unit { get; private set; }

		public DoubleMeasureDynamic(double value, UnitDynamic unit) {
			Value = value;
			Unit = unit;
		}

		public double ValueInDynamic(UnitDynamic unit) {
			if(unit.Equals(Unit)) { return Value; }
			return Unit.GetConverterTo(unit).Convert(Value);
		}

		/// <summary>
		/// A DoubleMeasure&lt;Q&gt; of the given quantity type, in its default unit when no unit is given.
		/// </summary>
		public static DoubleMeasureDynamic Create(Type quantityType, double value, UnitDynamic unit = null) {
			return (DoubleMeasureDynamic)typeof(DoubleMeasureDynamic).GetMethod("Typed", BindingFlags.NonPublic | BindingFlags.Static)
				.MakeGenericMethod(quantityType)
				.Invoke(null, new object[] { value, unit ?? Quantity.GetDefaultUnit(quantityType) });
		}

		private static DoubleMeasure<Q> Typed<Q>(double value, UnitDynamic unit) where Q : Quantity {
			return new DoubleMeasure<Q>(value, unit.As<Q>());
		}

		public int CompareTo(object obj) {
			if(obj == null) { return 1; }
			return Value.CompareTo(((DoubleMeasureDynamic)obj).ValueInDynamic(Unit));
		}

		public static bool operator <(DoubleMeasureDynamic left, DoubleMeasureDynamic right) {
			return Comparer.Default.Compare(left, right) < 0;
		}

		public static bool operator >(DoubleMeasureDynamic left, DoubleMeasureDynamic right) {
			return Comparer.Default.Compare(left, right) > 0;
		}
	}
}
