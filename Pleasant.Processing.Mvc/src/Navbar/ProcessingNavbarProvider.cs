/*
 * Adds a Processing group at the first position inside the Admin group of the Right navbar group.
 * It holds one link to the Index action of the Processing controller in the Processing area.
 */
using Pleasant.Web.Mvc.Navbar;
using Pleasant.Web.Mvc.Navbar.Fluent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Processing.Mvc.Navbar
{
    public class ProcessingNavbarProvider : INavbarProvider
    {
        /// <summary>
        /// Element id given to the link built below. As a public constant it can be referenced
        /// outside this class.
        /// </summary>
        public const string ProcessingId = "navbar_processing_main";

        public IEnumerable<Type> Dependencies
        {
            get { return new[] { typeof(PrimaryNavbarProvider) }; }
        }

        public void Build(NavbarFactory navbar)
        {
            navbar.EditGroup("Right", right =>
            {
                right.EditGroup("Admin", admin =>
                {
                    admin.AddGroup("Processing").WithPosition(NavbarPostion.First)
                        .Children(proc =>
                        {
                            proc.AddActionLink("Manage Automated Actions", "Index", "Processing")
                                .InArea("Processing").WithId(ProcessingId);
                        });
                });
            });
        }
    }
}
