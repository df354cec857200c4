using System.Text.RegularExpressions;

namespace Pleasant.DataValidation
{
	/// <summary>Checks the form of e-mail addresses.</summary>
	public static class Email
	{
		private static readonly Regex Address = new Regex(@"^[^@\s""(),:;<>\[\]\\]+@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

		/// <summary>True when the text is one address of the form mailbox@domain.tld.</summary>
		public static bool CheckEmailAddress(this string address)
		{
			return address != null && Address.IsMatch(address);
		}
	}
}
