/*
 * A navigation bar entry with an id and label that decides, per HttpContext, whether it renders
 * and builds its view model.
 */
using Pleasant.Web.Mvc.Navbar.ViewModels;

namespace Pleasant.Web.Mvc.Navbar
{
    public interface INavbarNode
	{
        string Id { get; }

	    string Label { get; }

	    bool CanRender(System.Web.HttpContext httpContext);
        
	    VMNavbarNode ToViewModel(System.Web.HttpContext httpContext);
    }
}
