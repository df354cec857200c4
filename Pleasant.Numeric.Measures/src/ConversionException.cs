/*
 * Plain exception type that can be built with or without a message and carries nothing beyond the
 * base Exception.
 */
using System;

namespace Pleasant.Numeric.Measures {
	public class ConversionException : Exception {
		public ConversionException() {
		}

		public ConversionException(string message) : base(message) {
		}
	}
}
