/*
 * Base for converters that map amounts between units. Each offers double and decimal forms, an
 * inverse, a linearity flag and an expression-builder form. The shared IDENTITY returns its input,
 * and Concatenate chains converters into a Compound that applies the argument first and this
 * converter second. Equality composes one converter with the other's inverse and checks for the
 * IDENTITY instance, which holds only where a Concatenate override collapses the pair, as the
 * offset converter does for cancelling offsets.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public abstract class UnitConverter {
		public static readonly UnitConverter IDENTITY = new Identity();

		private sealed class Identity : UnitConverter {
			public override double Convert(double x) {
				return x;
			}

			public override decimal Convert(decimal x) {
				return x;
			}

			public override bool IsLinear {
				get { return true; }
			}

			public override UnitConverter Inverse() {
				return this;
			}

			public override UnitConverter Concatenate(UnitConverter converter) {
				return converter;
			}

			public override void ToExpression(IExpressionBuilder builder) {
				builder.Identity();
			}
		}

		private sealed class Compound : UnitConverter {
			private readonly UnitConverter _first;
			private readonly UnitConverter _second;

			public Compound(UnitConverter first, UnitConverter second) {
				_first = first;
				_second = second;
			}

			public override UnitConverter Inverse() {
				// The inverse of first-then-second is second's inverse followed by first's
				// inverse.
				return new Compound(_second.Inverse(), _first.Inverse());
			}

			public override void ToExpression(IExpressionBuilder builder) {
				_first.ToExpression(builder);
				_second.ToExpression(builder);
			}

			public override double Convert(double x) {
				return _second.Convert(_first.Convert(x));
			}

			public override decimal Convert(decimal x) {
				return _second.Convert(_first.Convert(x));
			}

			public override bool IsLinear {
				// A chain is linear only when both of its parts are.
				get { return _first.IsLinear && _second.IsLinear; }
			}
		}

		public abstract double Convert(double x);

		public abstract decimal Convert(decimal x);

		public abstract bool IsLinear { get; }

		public abstract UnitConverter Inverse();

		public virtual UnitConverter Concatenate(UnitConverter converter) {
			// a.Concatenate(b) converts with b first and then a. Chaining with IDENTITY returns
			// this unchanged.
			if(converter != IDENTITY) {
				return new Compound(converter, this);
			}
			return this;
		}

		public abstract void ToExpression(IExpressionBuilder builder);

		public override bool Equals(object obj) {
			if(obj == null) { return false; }
			if(!(obj is UnitConverter)) { return false; }
			// The result is compared by reference. A pair that the base Concatenate wraps in a new
			// Compound is therefore unequal, even if it maps every amount back to itself.
			return Concatenate(((UnitConverter)obj).Inverse()) == IDENTITY;
		}

		public override int GetHashCode() {
			// The hash is the float bit pattern of Convert(1.0), so converters that agree on 1.0
			// at float precision share a hash.
			return BitConverter.ToInt32(BitConverter.GetBytes((float)Convert(1.0)), 0);
		}
	}
}
