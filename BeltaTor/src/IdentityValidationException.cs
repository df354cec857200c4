/*
 * An exception that carries a list of property-name and message pairs. The single-pair
 * constructors wrap one pair, while the sequence constructors copy the given errors into a list.
 * Serialization stores the pairs under indexed keys plus a count, and the deserializing
 * constructor reads them back in that order. Message adds every pair to the base text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Pleasant.Extensions;

namespace BeltaTor
{
	[Serializable]
	public class IdentityValidationException : Exception
    {
		public IEnumerable<IdentityValidationMessage> ValidationErrors { get; private set; }

	    public IdentityValidationException(string propertyName)
			: this(propertyName, string.Format(Localization.BeltaTor_Resources.InvalidProperty, propertyName), null)
		{
		}

		public IdentityValidationException(string propertyName, string message)
			: this(propertyName, message, null)
		{
		}

		public IdentityValidationException(string propertyName, string message, Exception innerException)
			: base(Localization.BeltaTor_Resources.ValidationErrors, innerException)
		{
			ValidationErrors = new IdentityValidationMessage(propertyName, message).ToEnumerable();
		}

		public IdentityValidationException(params IdentityValidationMessage[] validationErrors) : this(validationErrors.AsEnumerable())
		{
		}

		public IdentityValidationException(IEnumerable<IdentityValidationMessage> validationErrors)
			: base(Localization.BeltaTor_Resources.ValidationErrors)
		{
			// ToList materializes the sequence once, so GetObjectData and Message enumerate the
			// same stored items.
			ValidationErrors = validationErrors.ToList();
		}

		private const string ValidationCount = "ValidationErrorCount";
		/// <summary>
		/// Each index gets its own pair of keys, so index 0 uses "ValidationError_0_PropertyName"
		/// for the name.
		/// </summary>
		private const string ValidationProperty = "ValidationError_{0}_PropertyName";
		private const string ValidationMessage = "ValidationError_{0}_ErrorMessage";

		//Serialization Ctor
		public IdentityValidationException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			if (info == null) return;

			// Pairs are read back for indices 0 through count-1, which matches the numbering
			// GetObjectData writes.
			var count = info.GetInt32(ValidationCount);
			var validationErrors = new List<IdentityValidationMessage>();
			for (var i = 0; i < count; i++)
			{
				validationErrors.Add(new IdentityValidationMessage(
														info.GetString(string.Format(ValidationProperty, i)),
														info.GetString(string.Format(ValidationMessage, i)))
									);
			}
			ValidationErrors = validationErrors;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			var i = 0;
			foreach (var validationError in ValidationErrors)
			{
				info.AddValue(string.Format(ValidationProperty, i), validationError.PropertyName);
				info.AddValue(string.Format(ValidationMessage, i), validationError.ErrorMessage);
				i++;
			}
			// Written after the loop, so it equals the number of pairs stored; two errors store
			// indices 0 and 1 and a count of 2.
			info.AddValue(ValidationCount, i);
		}

		public override string Message
		{
			get
			{
				// Each pair's ToString is joined with "; ", so base text "X" with pairs a and b
				// gives "X - a; b".
				return string.Format("{0} - {1}", base.Message, ValidationErrors.Select(x => x.ToString()).StringJoin("; "));
			}
		}
	}
}
