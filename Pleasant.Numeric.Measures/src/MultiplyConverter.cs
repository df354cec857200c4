using System;

namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// Multiplies by Multiplier / Divisor, for example 0.3048 from feet to metres or 1/3600 from
	/// seconds to hours. Decimal amounts keep the exact ratio.
	/// </summary>
	public sealed class MultiplyConverter : UnitConverter {
		internal decimal Multiplier { get; private set; }
		internal decimal Divisor { get; private set; }

		private double Factor {
			get { return (double)Multiplier / (double)Divisor; }
		}

		public MultiplyConverter(decimal multiplier, decimal divisor) {
			if((float)((double)multiplier / (double)divisor) == 1.0) {
				throw new ArgumentException("Identity converter not allowed");
			}
			Multiplier = multiplier;
			Divisor = divisor;
		}

		public override UnitConverter Inverse() {
			return new MultiplyConverter(Divisor, Multiplier);
		}

		public override double Convert(double amount) {
			return amount * Factor;
		}

		public override decimal Convert(decimal amount) {
			return amount * Multiplier / Divisor;
		}

		public override bool IsLinear {
			get { return true; }
		}

		/// <summary>
		/// Two factors fold into one; a product of 1 at float precision gives IDENTITY.
		/// </summary>
		public override UnitConverter Concatenate(UnitConverter converter) {
			var other = converter as MultiplyConverter;
			if(other != null) {
				return ValueOf(Multiplier * other.Multiplier, Divisor * other.Divisor);
			}
			return base.Concatenate(converter);
		}

		public override void ToExpression(IExpressionBuilder builder) {
			if(builder.IsEmpty) {
				builder.Identity();
			}
			builder.Double(Factor).Multiply();
		}

		internal static UnitConverter ValueOf(decimal multiplier, decimal divisor) {
			if((float)((double)multiplier / (double)divisor) == 1.0) {
				return IDENTITY;
			}
			return new MultiplyConverter(multiplier, divisor);
		}
	}
}
