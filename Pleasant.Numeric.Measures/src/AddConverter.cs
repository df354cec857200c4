/*
 * Shifts amounts by a fixed offset. The inverse negates the offset. Two offset converters merge by
 * summing their offsets, and the result collapses to the shared IDENTITY converter when the sum is
 * zero at float precision.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public sealed class AddConverter : UnitConverter {
		public double Offset { get; private set; }

		public AddConverter(double offset) {
			// The offset is cast to float before the test, so a tiny offset such as 1e-50 is
			// rejected along with exact zero.
			if((float)offset == 0.0) {
				throw new ArgumentException("Identity converter not allowed");
			}
			Offset = offset;
		}

		public override UnitConverter Inverse() {
			return new AddConverter(-Offset);
		}

		public override double Convert(double amount) {
			return amount + Offset;
		}

		public override decimal Convert(decimal amount) {
			return amount + (decimal)(double)Offset;
		}

		/// <summary>
		/// Adding a nonzero offset moves zero away from zero, so the converter is never linear.
		/// </summary>
		public override bool IsLinear {
			get { return false; }
		}

		public override UnitConverter Concatenate(UnitConverter converter) {
			if(converter is AddConverter) {
				// Example: offsets 273.15 and -273.15 sum to 0, so ValueOf returns IDENTITY
				// instead of reaching the constructor, which would throw.
				double offset = Offset + ((AddConverter)converter).Offset;
				return ValueOf(offset);
			}
			// Any other kind of converter is chained through the base class into a compound
			// converter.
			return base.Concatenate(converter);
		}

		public override void ToExpression(IExpressionBuilder builder) {
			// An empty builder first receives the identity term, so the offset has an input to be
			// added to.
			if(builder.IsEmpty) {
				builder.Identity();
			}
			builder.Double(Offset).Add();
		}

		private static UnitConverter ValueOf(double offset) {
			if((float)offset == 0.0) {
				return IDENTITY;
			}
			return new AddConverter(offset);
		}
	}
}
