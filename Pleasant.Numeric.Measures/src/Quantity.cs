using System;
using System.Reflection;

namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// Base of the quantity types (Length, Mass, ...). Each holds its default unit in a static
	/// field UNIT.
	/// </summary>
	public abstract class Quantity {
		public static Unit<Q> GetDefaultUnit<Q>() where Q : Quantity {
			return (Unit<Q>)GetDefaultUnit(typeof(Q));
		}

		public static UnitDynamic GetDefaultUnit(Type quantityType) {
			return (UnitDynamic)quantityType.GetField("UNIT", BindingFlags.Public | BindingFlags.Static).GetValue(null);
		}
	}
}
