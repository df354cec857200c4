/*
 * Adds entries to a NavbarFactory and lists the types it depends on; zero or more providers can be
 * injected.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.Navbar
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface INavbarProvider
    {
        IEnumerable<System.Type> Dependencies { get; } 

        void Build(NavbarFactory navbar);
    }
}
