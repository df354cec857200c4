using System.Text.RegularExpressions;

namespace Pleasant.DataValidation
{
	/// <summary>
	/// The form of an e-mail address: one @, a local part and a domain with a dot, no spaces.
	/// </summary>
	public static class Email
	{
		private static readonly Regex AddressPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s.]+$", RegexOptions.Compiled);

		public static bool CheckEmailAddress(string address)
		{
			return address != null && AddressPattern.IsMatch(address);
		}
	}
}
