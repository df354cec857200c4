/*
 * Sorts a match count into three bands: none, exactly one, or two or more.
 */
namespace BelriZo.Proxy
{
	public enum MatchesEnum
	{
		Zero,
		One,
		TwoOrMore
	}
}
