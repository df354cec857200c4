using Pleasant.Core;

namespace BeltaTor
{
    /// <summary>
    /// Represents an <see cref="Identity.Model.IUser"/> validation message.
    /// </summary>
	public class IdentityValidationMessage
	{
        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        public string PropertyName { get; private set; }

        /// <summary>
        /// Gets the error message for the validation.
        /// </summary>
        public string ErrorMessage { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IdentityValidationMessage"/> class.
        /// </summary>
        /// <param name="propertyName">The property that failed validation.</param>
        /// <param name="errorMessage">The validation error message.</param>
		public IdentityValidationMessage(string propertyName, string errorMessage)
		{
			PropertyName = propertyName;
			ErrorMessage = errorMessage;
		}

        /// <summary>
        /// Two messages are equal when both the property name and the error message match.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Op.Equals(this, obj, x => x.PropertyName, x => x.ErrorMessage);
        }

        /// <summary>
        /// Uses the same two fields as Equals, so equal messages share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Op.GetHashCode(PropertyName, ErrorMessage);
        }

        public override string ToString()
        {
            // For example, "Email" and "Required" give "Email: Required".
            return PropertyName + ": " + ErrorMessage;
        }
	}
}
