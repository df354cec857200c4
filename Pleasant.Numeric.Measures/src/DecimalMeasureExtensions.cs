/*
 * Extension helpers that retype dynamic measures to a quantity, convert them between units, and
 * take rounded values, ceilings, absolute values, powers and roots, most of them returning null
 * for null input. Rounding and ceiling first express the value in the requested unit and then
 * round there, so the result carries that unit; the SameUnit forms pass the measure's own unit.
 * ToStringPadDecimals renders a value in a unit as text, trimming or padding decimals and moving a
 * leading dollar sign in front of the number.
 */
using System;
using System.Linq;
using Pleasant.Core;
using Pleasant.Extensions;

namespace Pleasant.Numeric.Measures {
	public static class DecimalMeasureExtensions {
		public static DecimalMeasure<Q> As<Q>(this DecimalMeasureDynamic measure) where Q : Quantity {
			if(measure == null) { return null; }
			// The value is kept as is; only the unit is retyped, so no conversion happens.
			return new DecimalMeasure<Q>(measure.Value, measure.Unit.As<Q>());
		}

		public static DecimalMeasure<Q> InDisplayUnit<Q>(this DecimalMeasureDynamic measure, DisplayUnit displayUnit)
			where Q : Quantity {
			// The display unit is resolved to a concrete unit for the current mode through
			// DisplayMap. The value is converted only when that unit differs from the measure's
			// own.
			var newUnit = DisplayMap.Instance.GetUnit(displayUnit);
			if(newUnit.Equals(measure.Unit)) {
				return As<Q>(measure);
			}
			return new DecimalMeasureDynamic(measure.ValueInDynamic(newUnit), newUnit).As<Q>();
		}

		public static DecimalMeasure<Q> In<Q>(this DecimalMeasure<Q> measure, Unit<Q> unit) where Q : Quantity {
			// The same instance is returned when the unit already matches.
			if(unit.Equals(measure.Unit)) { return measure; }
			return new DecimalMeasure<Q>(measure.ValueIn(unit), unit);
		}

		public static DecimalMeasure<Q> AbsDifference<Q>(this DecimalMeasure<Q> measure, DecimalMeasure<Q> value)
			where Q : Quantity {
			// Nulls count as zero in the default unit, so the result is never null. Because
			// subtraction keeps the left unit, the difference comes out in the larger operand's
			// unit.
			if(measure == null) { measure = 0m * Quantity.GetDefaultUnit<Q>(); }
			if(value == null) { value = 0m * Quantity.GetDefaultUnit<Q>(); }

			if(measure > value) { return measure - value; }

			return value - measure;
		}

		public static DecimalMeasure<Q> Abs<Q>(this DecimalMeasure<Q> measure) where Q : Quantity {
			if(measure == null) { return null; }
			var zero = 0m * Quantity.GetDefaultUnit<Q>();
			// A negative measure comes back in the default unit, since the zero on the left sets
			// the unit. A non-negative one is returned as the same instance in its own unit.
			return (measure < zero) ? (zero - measure) : measure;
		}

		public static DecimalMeasure<Q> Round<Q>(this DecimalMeasure<Q> measure, int decimals, Unit<Q> unit,
			MidpointRounding mode) where Q : Quantity {
			if(measure == null) { return null; }
			// Example: 2.345 at 2 decimals gives 2.34 with ToEven and 2.35 with AwayFromZero.
			return new DecimalMeasure<Q>(Math.Round(measure.ValueIn(unit), decimals, mode), unit);
		}

		public static DecimalMeasure<Q> RoundEven<Q>(this DecimalMeasure<Q> measure, int decimals, Unit<Q> unit)
			where Q : Quantity {
			return Round(measure, decimals, unit, MidpointRounding.ToEven);
		}

		public static DecimalMeasure<Q> RoundUp<Q>(this DecimalMeasure<Q> measure, int decimals, Unit<Q> unit)
			where Q : Quantity {
			// This is midpoint rounding away from zero, not a ceiling: 2.341 still rounds to 2.34.
			return Round(measure, decimals, unit, MidpointRounding.AwayFromZero);
		}

		public static DecimalMeasure<Q> RoundUpSameUnit<Q>(this DecimalMeasure<Q> measure, int decimals)
			where Q : Quantity {
			if(measure == null) { return null; }
			return measure.RoundUp(decimals, measure.Unit);
		}

		public static DecimalMeasure<Q> RoundEvenSameUnit<Q>(this DecimalMeasure<Q> measure, int decimals)
			where Q : Quantity {
			if(measure == null) { return null; }
			return measure.RoundEven(decimals, measure.Unit);
		}

		public static DecimalMeasure<Q> RoundSameUnit<Q>(this DecimalMeasure<Q> measure, int decimals,
			MidpointRounding mode) where Q : Quantity {
			if(measure == null) { return null; }
			return measure.Round(decimals, measure.Unit, mode);
		}

		public static DecimalMeasure<Q> Ceiling<Q>(this DecimalMeasure<Q> measure, Unit<Q> unit) where Q : Quantity {
			if(measure == null) { return null; }
			// Rounds to a whole number in the target unit toward positive infinity, so -1.5
			// becomes -1.
			return new DecimalMeasure<Q>(Math.Ceiling(measure.ValueIn(unit)), unit);
		}

		public static DecimalMeasure<Q> CeilingSameUnit<Q>(this DecimalMeasure<Q> measure) where Q : Quantity {
			if(measure == null) { return null; }
			return measure.Ceiling(measure.Unit);
		}
		
		public static DecimalMeasureDynamic Pow(this DecimalMeasureDynamic measure, int n) {
			if(measure == null) { return null; }
			// The value and the unit are raised to the same power n.
			return new DecimalMeasureDynamic(CoreMath.Pow(measure.Value, n), measure.Unit.Pow(n));
		}

		public static DecimalMeasureDynamic Root(this DecimalMeasureDynamic measure, int n) {
			if(measure == null) { return null; }
			// The root is taken in double, so precision is limited to double. A negative value
			// yields NaN, and casting NaN to decimal throws OverflowException.
			return new DecimalMeasureDynamic((decimal)Math.Pow((double)measure.Value, 1.0 / n), measure.Unit.Root(n));
		}
		
		public static string ToStringPadDecimals(this DecimalMeasureDynamic measure, UnitDynamic unit, int padToDecimals) {
			if(measure == null) { return null; }
			if(padToDecimals < 0) { throw new ArgumentException("Padding must be positive.", "padToDecimals"); }
			var exp = measure.ValueInDynamic(unit).ToString();
			// Zeros are trimmed only after a decimal point, so "100" keeps its zeros.
			if(exp.Contains(".")) { exp = exp.TrimEnd('0'); }
			if(padToDecimals == 0) {
				// With no padding requested, only a dangling point is removed: "3.00" trims to
				// "3." and then to "3", while "2.50" stays "2.5".
				exp = exp.TrimEnd('.');
			}
			else if(exp.Contains(".") && exp.IndexOf(".") + padToDecimals >= exp.Length) {
				exp = measure.ValueInDynamic(unit).ToString(
						"0."
						+ Enumerable.Repeat("0", padToDecimals).StringJoin(""));
			}
			// Zero is always shown as "0.00", even when padding is 0.
			if(exp == "0") { exp = "0.00"; }
			string unitString = unit.ToString();
			// For a unit text starting with "$", the symbol moves before the number and any rest
			// of the unit follows it. A minus sign goes before the dollar, so -5 becomes "-$5".
			if(unitString.StartsWith("$")) {
				if(exp.StartsWith("-")) {
					exp = "-$" + exp.Substring(1) + unitString.Substring(1);
				}
				else {
					exp = "$" + exp + unitString.Substring(1);
				}
			}
			else {
				exp = exp + unitString;
			}
			return exp;
		}
	}
}
