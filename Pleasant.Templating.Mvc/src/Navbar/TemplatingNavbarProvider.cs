/*
 * Adds a "Manage Templates" link, pointing at the Index action of the Templating controller in the
 * Templating area, as a group placed first under Right then Admin in the navigation bar.
 */
using System;
using System.Collections.Generic;
using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.Navbar.Fluent;

namespace Pleasant.Templating.Mvc.Navbar
{
    public class TemplatingNavbarProvider : INavbarProvider
    {
        public const string TemplatingId = "navbar_templating_main";

        /// <summary>
        /// Build edits the existing Right and Admin groups instead of adding them, so the provider
        /// it relies on is listed here.
        /// </summary>
        public IEnumerable<Type> Dependencies
        {
            get { return new[] { typeof(PrimaryNavbarProvider) }; }
        }

        public void Build(NavbarFactory navbar)
        {
            navbar.EditGroup("Right", right => right
                .EditGroup("Admin", admin => admin
                    .AddGroup("Templating").WithPosition(NavbarPostion.First)
                    .Children(templating => templating
                        .AddActionLink("Manage Templates", "Index", "Templating").InArea("Templating").WithId(TemplatingId)
                    )));
        }
    }
}
