/*
 * Delegate that takes a navbar node and returns a node to use in its place.
 */
namespace Pleasant.Web.Mvc.Navbar
{
	public delegate INavbarNode NavbarNodeWrapperFactory(INavbarNode node);
}
