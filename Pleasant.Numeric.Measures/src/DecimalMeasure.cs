/*
 * Pairs a decimal value with a unit typed by quantity Q. Binary arithmetic converts the right
 * operand into the left operand's unit before combining, so results keep the left unit. Null
 * operands act as absent in addition. A null left operand in subtraction counts as zero in the
 * default unit, and scaling passes null straight through.
 */
using System;
using Pleasant.Formatters;

namespace Pleasant.Numeric.Measures {
	public class DecimalMeasure<Q> : DecimalMeasureDynamic where Q : Quantity {
		public Unit<Q> Unit { get; private set; }

		/// <summary>
		/// The base constructor receives the unit before this null check runs.
		/// </summary>
		public DecimalMeasure(Decimal value, Unit<Q> unit) : base(value, unit) {
			if(unit == null) {
				throw new ArgumentNullException("unit");
			}
			Unit = unit;
		}

		public Decimal ValueIn(Unit<Q> unit) {
			// When the units are equal, the stored value is returned without building a converter.
			// Otherwise the value goes through the converter from the current unit.
			if(unit.Equals(Unit)) { return Value; }
			return Unit.GetConverterTo(unit).Convert(Value);
		}

		public static DecimalMeasure<Q> Min(DecimalMeasure<Q> left, DecimalMeasure<Q> right) {
			// On a tie, left < right is false, so Min returns right; Max likewise returns right on
			// a tie.
			return (left < right) ? left : right;
		}

		public static DecimalMeasure<Q> Max(DecimalMeasure<Q> left, DecimalMeasure<Q> right) {
			return (left > right) ? left : right;
		}

		public static DecimalMeasure<Q> operator +(DecimalMeasure<Q> left, DecimalMeasure<Q> right) {
			// A null operand is simply skipped, so adding two nulls returns null.
			if(left == null) { return right; }
			if(right == null) { return left; }
			Unit<Q> unit = left.Unit;
			return new DecimalMeasure<Q>(
				left.ValueIn(unit) + right.ValueIn(unit),
				unit);
		}

		public static DecimalMeasure<Q> operator -(DecimalMeasure<Q> left, DecimalMeasure<Q> right) {
			if(right == null) { return left; }
			// Example: null minus 5 ft yields -5 expressed in the default unit, not in feet.
			if(left == null) { left = 0m * Quantity.GetDefaultUnit<Q>(); }
			Unit<Q> unit = left.Unit;
			return new DecimalMeasure<Q>(
				left.ValueIn(unit) - right.ValueIn(unit),
				unit);
		}

		public static DecimalMeasure<Q> operator +(DecimalMeasure<Q> value) {
			return value;
		}

		public static DecimalMeasure<Q> operator -(DecimalMeasure<Q> value) {
			// The result is in the default unit whatever the operand's unit was. For a null
			// operand, the subtraction returns its zero left side.
			return 0m * Quantity.GetDefaultUnit<Q>() - value;
		}

		public string ConvertToEnglish() {
			// Only Value is passed, so the unit plays no part in the text.
			return CurrencyFormatter.ToEnglish(Value, true, true, false, false);
		}

		public static DecimalMeasure<Q> operator *(DecimalMeasure<Q> left, Decimal right) {
			if(left == null) { return null; }
			return new DecimalMeasure<Q>(left.Value * right, left.Unit);
		}

		public static DecimalMeasure<Q> operator *(Decimal left, DecimalMeasure<Q> right) {
			if(right == null) { return null; }
			return new DecimalMeasure<Q>(left * right.Value, right.Unit);
		}

		public static DecimalMeasure<Q> operator /(DecimalMeasure<Q> left, Decimal right) {
			if(left == null) { return null; }
			// A decimal divisor of 0 raises DivideByZeroException.
			return new DecimalMeasure<Q>(left.Value / right, left.Unit);
		}

		public static DecimalMeasure<Q> operator %(DecimalMeasure<Q> left, DecimalMeasure<Q> right) {
			if(left == null) { return null; }
			if(right == null) { throw new ArithmeticException("Cannot divide a measure by a null/zero measure."); }
			Unit<Q> unit = left.Unit;
			// Example: 7 ft % 1 yd converts the yard to 3 ft and gives 1 ft.
			return new DecimalMeasure<Q>(left.Value % right.ValueIn(unit), unit);
		}
	}
}
