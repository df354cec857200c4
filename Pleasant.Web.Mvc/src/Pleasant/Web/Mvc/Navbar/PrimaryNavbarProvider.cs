/*
 * Registers the default navbar layout: a "Primary" group at the first position and a "Right" group
 * at the last, with an "Admin" group added inside "Right" at its last position. All three groups
 * start empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Pleasant.Authorization;
using Pleasant.Web.Mvc.Navbar.Fluent;

namespace Pleasant.Web.Mvc.Navbar
{
    public class PrimaryNavbarProvider : INavbarProvider
    {
        #region Properties (1)

        public IEnumerable<Type> Dependencies
        {
            // An empty sequence: this provider names no other provider types as dependencies.
            get { return Enumerable.Empty<Type>(); }
        }

        #endregion Properties

        #region Methods (1)

        // Public Methods (1) 

        public void Build(NavbarFactory navbar)
        {
            navbar
                .AddGroup("Primary")
                .WithPosition(NavbarPostion.First);

            navbar
                .AddGroup("Right")
                .WithPosition(NavbarPostion.Last)
                .Children(right =>
                {
                    right
                        .AddGroup("Admin")
                        .WithPosition(NavbarPostion.Last);
                });
        }

        #endregion Methods
    }
}
