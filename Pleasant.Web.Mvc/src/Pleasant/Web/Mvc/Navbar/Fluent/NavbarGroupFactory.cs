/*
 * Builds a group node from child node factories. Each child is built with the group's id as its
 * base id and is placed in the list according to its own Position.
 */
using System.Collections.Generic;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    public class NavbarGroupFactory : NavbarNodeFactory
    {
        protected internal IList<NavbarNodeFactory> Children { get; private set; }

        protected internal NavbarGroupFactory(string label) : base(label)
        {
            //Default values
            Children = new List<NavbarNodeFactory>();
        }

        protected override INavbarNode CreateNode(string id, string label)
        {
            //Create the child nodes, bulding them with this node's id
            var childNodes = new List<INavbarNode>(Children.Count);
            foreach (var childFactory in Children)
            {
                // Passing this group's id chains generated ids: a child labelled "Reports" under
                // id "navbar" gets "navbar_Reports".
                childFactory.Position.AddNodeToList(childNodes, childFactory.BuildNode(id));
            }

            return new NavbarGroup(id, label, Description, childNodes);
        }
    }
}
