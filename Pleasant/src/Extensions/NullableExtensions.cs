/*
 * Formats a nullable struct's value with ToString, or returns null when it has no value.
 */
namespace Pleasant.Extensions
{
    public static class NullableExtensions
    {
        public static string ToStringPreservingNull<T>(this T? n) where T : struct
        {
            return n.HasValue ? n.Value.ToString() : null;
        }
    }
}
