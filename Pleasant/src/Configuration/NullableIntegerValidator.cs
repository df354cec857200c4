using System;
using System.Configuration;

namespace Pleasant.Configuration
{
	/// <summary>
	/// Extends the IntegerValidator to allow for null values.
	/// </summary>
	public class NullableIntegerValidator : IntegerValidator
	{
		public NullableIntegerValidator(int minValue, int maxValue) : base(minValue, maxValue) {}
		public NullableIntegerValidator(int minValue, int maxValue, bool rangeIsExclusive) : base(minValue, maxValue, rangeIsExclusive) {}
		public NullableIntegerValidator(int minValue, int maxValue, bool rangeIsExclusive, int resolution) : base(minValue, maxValue, rangeIsExclusive, resolution) {}

		/// <summary>
		/// Overided CanValidate to allow nullable types.
		/// </summary>
		/// <param name="type">The type being checked for validation.</param>
		/// <returns>True if the type is an integer or nullable integer.</returns>
		public override bool CanValidate(Type type)
		{
			// Unwraps int? to int so the base range checks apply to nullable properties too.
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)) {
				return base.CanValidate(type.GetGenericArguments()[0]);
			} else {
				return base.CanValidate(type);
			}
		}
	}
}
