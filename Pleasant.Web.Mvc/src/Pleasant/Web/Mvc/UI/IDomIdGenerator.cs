/*
 * Produces the next DOM id, taking an optional prefix string.
 */
namespace Pleasant.Web.Mvc.UI
{
	public interface IDomIdGenerator
	{
		string Next(string prefix = "");
	}
}
