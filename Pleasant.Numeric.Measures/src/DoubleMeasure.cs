/*
 * A typed measure pairs a double with a Unit<Q>, so the operators only combine measures of the
 * same quantity Q. Binary operators convert the right operand into the left operand's unit through
 * ValueIn, and the result is expressed in that unit. Scalar operators scale the value and keep its
 * unit. Null operands act as absent values: sums and differences fall back to the other operand,
 * and scalar operations return null.
 */
using System;

namespace Pleasant.Numeric.Measures
{
    public class DoubleMeasure<Q> : DoubleMeasureDynamic
        where Q : Quantity
    {
        public Unit<Q> Unit { get; private set; }

        public DoubleMeasure(double value, Unit<Q> unit):base(value, unit)
        {
            if(unit == null)
            {
                throw new ArgumentNullException("unit");
            }
            Unit = unit;
        }

        /// <summary>
        /// Skips conversion when the units are equal; otherwise the stored unit's converter maps
        /// the value. The unit must not be null, since Equals is called on it.
        /// </summary>
        public double ValueIn(Unit<Q> unit)
        {
            if (unit.Equals(Unit))
            {
                return Value;
            }
            return Unit.GetConverterTo(unit).Convert(Value);
        }

        #region arithmetic

        /// <summary>
        /// The comparison is strict, so on a tie Min and Max both return right.
        /// </summary>
        public static DoubleMeasure<Q> Min(DoubleMeasure<Q> left, DoubleMeasure<Q> right)
        {
            return left < right ? left : right;
        }

        public static DoubleMeasure<Q> Max(DoubleMeasure<Q> left, DoubleMeasure<Q> right)
        {
            return left > right ? left : right;
        }

        public static DoubleMeasure<Q> operator +(DoubleMeasure<Q> left, DoubleMeasure<Q> right)
        {
            if (left == null)
            {
                return right;
            }
            if (right == null)
            {
                return left;
            }
            Unit<Q> unit = left.Unit;
            // The right side is converted into left.Unit, so the sum is in the left unit whatever
            // unit right carries.
            return new DoubleMeasure<Q>(left.ValueIn(unit) + right.ValueIn(unit), unit);
        }

        public static DoubleMeasure<Q> operator -(DoubleMeasure<Q> left, DoubleMeasure<Q> right)
        {
            if(right == null)
            {
                return left;
            }
            if (left == null)
            {
                // A null left counts as zero in Q's default unit, so null - x gives -x expressed
                // in that default unit.
                left = 0.0 * Quantity.GetDefaultUnit<Q>();
            }
            Unit<Q> unit = left.Unit;
            return new DoubleMeasure<Q>(left.ValueIn(unit) - right.ValueIn(unit), unit);
        }

        public static DoubleMeasure<Q> operator +(DoubleMeasure<Q> value)
        {
            return value;
        }

        public static DoubleMeasure<Q> operator -(DoubleMeasure<Q> value)
        {
            // Negation is subtraction from zero, so the result is in Q's default unit rather than
            // the operand's unit. A null operand yields a zero measure.
            return 0.0 * Quantity.GetDefaultUnit<Q>() - value;
        }

        public static DoubleMeasure<Q> operator *(DoubleMeasure<Q> left, double right)
        {
            if (left == null)
            {
                return null;
            }
            return new DoubleMeasure<Q>(left.Value * right, left.Unit);
        }

        public static DoubleMeasure<Q> operator *(double left, DoubleMeasure<Q> right)
        {
            if (right == null)
            {
                return null;
            }
            return new DoubleMeasure<Q>(left * right.Value, right.Unit);
        }

        public static DoubleMeasure<Q> operator /(DoubleMeasure<Q> left, double right)
        {
            if (left == null)
            {
                return null;
            }
            // A zero divisor follows double rules and gives infinity or NaN instead of throwing.
            return new DoubleMeasure<Q>(left.Value / right, left.Unit);
        }

        public static DoubleMeasure<Q> operator %(DoubleMeasure<Q> left, DoubleMeasure<Q> right)
        {
            if(left == null)
            {
                return null;
            }
            if(right == null)
            {
                throw new ArithmeticException("Cannot divide a measure by a null/zero measure.");
            }
            Unit<Q> unit = left.Unit;
            // Right is converted into left's unit before the double remainder is taken. A right
            // whose value is zero gives NaN.
            return new DoubleMeasure<Q>(left.Value % right.ValueIn(unit), unit);
        }

        #endregion
    }
}
