/*
 * Defines the exceptions that password auto-change code throws: a base exception that carries a
 * PasswordAutoChangeExceptionType and two subclasses for connection and password-set failures.
 * Each subclass constructor sets ExceptionType after the base constructor has set Default, so the
 * subclass value wins. Callers can either catch by type or branch on ExceptionType.
 */
namespace BelriZo.Business.PasswordAutoChange
{
    using System;

    public class PasswordAutoChangeException : Exception
    {
        public PasswordAutoChangeException(string errorMessage): base(errorMessage)
        {
            this.ExceptionType = PasswordAutoChangeExceptionType.Default;
        }

        public PasswordAutoChangeException(string errorMessage, Exception innerException):base(errorMessage, innerException)
        {
            this.ExceptionType = PasswordAutoChangeExceptionType.Default;
        }

        /// <summary>
        /// The property is publicly settable, so a caller can recategorise a caught exception; it
        /// stays Default unless a subclass or a caller changes it.
        /// </summary>
        public PasswordAutoChangeExceptionType ExceptionType { get; set; }

    }

    /// <summary>
    /// PasswordChangerDirectory throws this when the bind is refused, when the bind raises an
    /// identity error, or when ChangePassword runs with no connection.
    /// </summary>
    public class PasswordAutoChangeExceptionConnectionFailed : PasswordAutoChangeException
    {
        public PasswordAutoChangeExceptionConnectionFailed(string errorMessage):base(errorMessage)
        {
            this.ExceptionType = PasswordAutoChangeExceptionType.ConnectionFailed;
        }

        public PasswordAutoChangeExceptionConnectionFailed(string errorMessage, Exception innerException):base(errorMessage, innerException)
        {
            this.ExceptionType = PasswordAutoChangeExceptionType.ConnectionFailed;
        }
    }

    /// <summary>
    /// PasswordChangerDirectory.ChangePassword throws this when the directory's SetPassword raises
    /// an IdentityOperationException.
    /// </summary>
    public class PasswordAutoChangeExceptionPasswordSetFailed : PasswordAutoChangeException
    {

        public PasswordAutoChangeExceptionPasswordSetFailed(string errorMessage) : base(errorMessage)
        {
            this.ExceptionType = PasswordAutoChangeExceptionType.PasswordSetFailed;
        }

        public PasswordAutoChangeExceptionPasswordSetFailed(string errorMessage, Exception innerException) : base(errorMessage, innerException)
        {
            this.ExceptionType = PasswordAutoChangeExceptionType.PasswordSetFailed;
        }
    }
}
