/*
 * Exception for user names over the 20-character limit stated in its message; when a username is
 * given, it is inserted in parentheses.
 */
using System;

namespace BeltaTor.Exceptions
{
    public class ActiveDirectoryUsernameTooLongException : IdentityOperationException
    {
        private const string DefaultMessage = "The supplied username{0} is too long for Active Directory to query on (20 characters maximum).";

        public ActiveDirectoryUsernameTooLongException() : base(String.Format(DefaultMessage, String.Empty)) { }

        public ActiveDirectoryUsernameTooLongException(string username, Exception innerException = null)
            : base(String.Format(DefaultMessage, String.Concat(" (", username, ")")), innerException) { }
    }
}
