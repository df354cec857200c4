using System;

namespace Pleasant.Numeric.Measures {
	/// <summary>
	/// A place where measures of one quantity are shown. DisplayMap gives the unit it shows in each
	/// display mode; each subclass registers its units in its static constructor and is reached
	/// through its static Instance.
	/// </summary>
	public abstract class DisplayUnit {
		public abstract Type QuantityType { get; }
	}
}
