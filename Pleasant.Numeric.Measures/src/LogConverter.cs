/*
 * Converts amounts to logarithms in a given base and pairs each instance with a nested inverse
 * that computes exp(ln(base) · x). Both directions use ln(base), computed once in the constructor.
 * Each holds the other, so Inverse returns the same object both ways without allocating.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public sealed class LogConverter : UnitConverter {
		/// <summary>
		/// Example: for base 10 this is about 0.4343, and Convert(100) gives about 0.4343 × 4.605 ≈
		/// 2.
		/// </summary>
		private readonly double _invLogBase;
		private readonly InverseLogConverter _inverse;

		private class InverseLogConverter : UnitConverter {
			private LogConverter _inverse;
			private double _logBase;

			public InverseLogConverter(LogConverter inverse, double logBase) {
				_inverse = inverse;
				_logBase = logBase;
			}

			public override UnitConverter Inverse() {
				return _inverse;
			}

			public override void ToExpression(IExpressionBuilder builder) {
				if(builder.IsEmpty) {
					builder.Identity();
				}
				// Builds exp(logBase · x), matching Convert.
				builder.Double(_logBase).Multiply().Exponent();
			}

			public override double Convert(double amount) {
				return Math.Exp(_logBase * amount);
			}

			public override decimal Convert(decimal amount) {
				// The work is done in double. Results beyond the decimal range, such as exp(100) ≈
				// 2.7e43, throw OverflowException on the cast.
				return (decimal)(double)Math.Exp(_logBase * (double)(double)amount);
			}

			public override bool IsLinear {
				get { return false; }
			}
		}

		public double Base { get; private set; }

		public LogConverter(double logarithmicBase) {
			Base = logarithmicBase;
			// A base of 1 gives logBase 0 and an infinite _invLogBase.
			var logBase = Math.Log(logarithmicBase);
			_invLogBase = 1.0 / logBase;
			// The inverse keeps this instance, so calling Inverse twice returns the original
			// converter.
			_inverse = new InverseLogConverter(this, logBase);
		}

		public override UnitConverter Inverse() {
			return _inverse;
		}

		public override void ToExpression(IExpressionBuilder builder) {
			if(builder.IsEmpty) {
				builder.Identity();
			}
			builder.Logarithm().Double(_invLogBase).Multiply();
		}

		public override double Convert(double amount) {
			// Math.Log gives negative infinity for 0 and NaN for negative amounts.
			return _invLogBase * Math.Log(amount);
		}

		public override decimal Convert(decimal amount) {
			// Zero or negative amounts make the double NaN or infinite, and the decimal cast then
			// throws OverflowException.
			return (decimal)(_invLogBase * Math.Log((double)amount));
		}

		public override bool IsLinear {
			get { return false; }
		}
	}
}
