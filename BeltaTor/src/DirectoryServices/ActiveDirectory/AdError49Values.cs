/*
 * String constants grouped under AdError49Values, each named after the text it holds; two of them
 * use lowercase letters, so any case-sensitive comparison must match lowercase.
 */
namespace BeltaTor.DirectoryServices.ActiveDirectory
{
	internal class AdError49Values
	{
		public const string Hex525 = "525";
		public const string Hex52E = "52e";
		public const string Hex52F = "52f";
		public const string Hex530 = "530";
		public const string Hex531 = "531";
		public const string Hex532 = "532";
		public const string Hex533 = "533";
		public const string Hex568 = "568";
		public const string Hex701 = "701";
		public const string Hex773 = "773";
		public const string Hex775 = "775";
	}
}
