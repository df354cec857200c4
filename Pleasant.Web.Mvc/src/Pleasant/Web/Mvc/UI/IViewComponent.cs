/*
 * A view component exposing an id, a name and its MVC ViewContext.
 */
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.UI
{
	public interface IViewComponent
	{
		string Id { get; }

		string Name { get; }

		ViewContext ViewContext { get; }
	}
}
