/*
 * Builds a regular expression pattern string for a given password in HTML.
 */
namespace BelriZo.Proxy.PasswordBlocking
{
	public interface IHtmlPasswordRegex
	{
		string GetRegexPattern(string password);
	}
}
