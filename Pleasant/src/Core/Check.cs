using System;
using System.Text.RegularExpressions;

namespace Pleasant.Core
{
	/// <summary>
	/// Provides a suite of test methods for checking certain common cases in data being submitted.
	/// The idea is that these methods move the checks out of the high-level code and lets this class handle it.
	/// </summary>
	public class Check
	{
		/// <summary>
		/// Performs a NULL check.
		/// </summary>
		/// <param name="obj">An object to check for NULL.</param>
		/// <param name="variableName">The name of the variable to check.</param>
		/// <exception cref="CheckException">Thrown when the variable is NULL.</exception>
		public static void NotNull(object obj, string variableName)
		{
			// An empty detail string still leaves a trailing space after "was null.".
			NotNull(obj, variableName, String.Empty);
		}

		/// <summary>
		/// Performs a NULL check.
		/// </summary>
		/// <param name="obj">An object to check for NULL.</param>
		/// <param name="variableName">The name of the variable to check.</param>
		/// <param name="details">Additional detail to tell the user.</param>
		/// <exception cref="CheckException">Thrown when the variable is NULL.</exception>
		public static void NotNull(object obj, string variableName, string details)
		{
			if (obj == null) {
				throw new CheckException(variableName + " was null. " + details);
			}
		}

		/// <summary>
		/// Performs a NULL/Empty check.
		/// </summary>
		/// <param name="str">A string to check for NULL/Empty.</param>
		/// <param name="variableName">The name of the variable to check.</param>
		/// <exception cref="CheckException">Thrown when the variable is NULL or empty.</exception>
		public static void NotNullOrEmpty(string str, string variableName)
		{
			NotNullOrEmpty(str, variableName, String.Empty);
		}

		/// <summary>
		/// Performs a NULL/Empty check.
		/// </summary>
		/// <param name="str">A string to check for NULL/Empty.</param>
		/// <param name="variableName">The name of the variable to check.</param>
		/// <param name="details">Additional detail to tell the user.</param>
		/// <exception cref="CheckException">Thrown when the variable is NULL or empty.</exception>
		public static void NotNullOrEmpty(string str, string variableName, string details)
		{
			// Null and empty are reported with different messages so the caller can tell them
			// apart.
			if (str == null) {
				throw new CheckException(variableName + " was null. " + details);
			}
			// Whitespace-only strings are not rejected; only a zero-length string fails.
			if (str == String.Empty) {
				throw new CheckException(variableName + " was empty. " + details);
			}
		}

		/// <summary>
		/// Performs a regular expression check.
		/// </summary>
		/// <param name="str">A string to check against the pattern.</param>
		/// <param name="variableName">The name of the variable to check.</param>
		/// <param name="pattern">The pattern to check against using .NET Framework regular
		/// expression specifications.</param>
		/// <exception cref="CheckException">Thrown when the pattern does not match the string.</exception>
		public static void Regex(string str, string variableName, string pattern)
		{
			Check.Regex(str, variableName, pattern, String.Empty);
		}

		/// <summary>
		/// Performs a regular expression check.
		/// </summary>
		/// <param name="str">String to check against the patten.</param>
		/// <param name="variableName">The name of the variable to check.</param>
		/// <param name="pattern">The pattern to check against using .NET Framework regular
		/// expression specifications.</param>
		/// <param name="details">Additional detail to tell the user.</param>
		/// <exception cref="CheckException">Thrown when the pattern does not match the string.</exception>
		public static void Regex(string str, string variableName, string pattern, string details)
		{
			// IsMatch looks for a match anywhere in the string; the pattern needs anchors to
			// require a full match. A null str throws ArgumentNullException, not CheckException.
			if (!System.Text.RegularExpressions.Regex.IsMatch(str, pattern)) {
				throw new CheckException(variableName + " did not match specified pattern. " + details);
			}
		}

		/// <summary>
		/// Performs a type check.
		/// </summary>
		/// <typeparam name="T">The type to check.</typeparam>
		/// <param name="instance">The instance to check.</param>
		/// <param name="variableName">The name of the variable to check.</param>
		public static void Type<T>(object instance, string variableName)
		{
			// A null instance always fails, since null is never of type T, even when T is a
			// reference or nullable type.
			if (!(instance is T)) {
				throw new CheckException(variableName + " must be of type " + typeof(T).FullName);
			}
		}
	}
}
