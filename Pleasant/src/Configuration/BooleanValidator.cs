using System;
using System.Configuration;
using Pleasant.Core;

namespace Pleasant.Configuration
{
	/// <summary>
	/// Validates the attribute values to make sure they are a boolean 
	/// (E.g. true, 1, on, yes) or null.
	/// </summary>
	public class BooleanValidator : ConfigurationValidatorBase
	{
		/// <summary>
		/// Checks if the type is a boolean or nullable boolean.
		/// </summary>
		/// <param name="type">A type of an attribute</param>
		/// <returns>True if the type is a boolean</returns>
		public override bool CanValidate(Type type)
		{
			// Accepts both bool and bool? properties so optional flags can use this validator.
			return type == typeof(bool) || type == typeof(bool?);
		}

		/// <summary>
		/// Checks a attribute value. 
		/// </summary>
		/// <param name="value">A boolean representation or null.</param>
		/// <exception cref="ArgumentException">If not a null or a valid boolean representation (E.g. true, 1, on, yes).</exception>
		public override void Validate(object value)
		{
			// Validation is done purely by the conversion throwing on bad input; the result is
			// discarded, and null passes as a valid value.
			CoreConvert.ToNullableBool(value);
		}

	}

	/// <summary>
	/// Validates the attribute values to make sure they are booleans 
	/// (E.g. true, 1, on, yes) or null.
	/// </summary>
	public class BooleanValidatorAttribute : ConfigurationValidatorAttribute
	{
		/// <summary>
		/// Returns a BooleanValidator instance.
		/// </summary>
		public override ConfigurationValidatorBase ValidatorInstance
		{
			// A new validator is returned on each access; it keeps no state.
			get { return new BooleanValidator(); }
		}

	}
}
