/*
 * The encodings IPlaceholderFilter.InterceptRequest returns: none, raw, encoded or Base64.
 */
namespace BelriZo.Proxy
{
	public enum EncodingEnum
	{
		None,
		Raw,
		Encoded,
		Base64
	}
}
