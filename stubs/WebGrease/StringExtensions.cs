// Stand-in for WebGrease (not served here): the string extension of its Microsoft.Ajax.Utilities namespace that
// 032 calls.
namespace Microsoft.Ajax.Utilities
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
