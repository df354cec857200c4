using Pleasant.Algorithms;
using Pleasant.DependencyInjection;
using Pleasant.Web.Mvc.Navbar.Fluent;
using Pleasant.Web.Mvc.Navbar.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Pleasant.Web.Mvc.Navbar
{
    /// <summary>
    /// Container class for the navbar
    /// </summary>
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public class Navbar
    {
        /// <summary>
        /// Held already in dependency order, so Build runs each provider after the providers it
        /// depends on.
        /// </summary>
        private readonly IEnumerable<INavbarProvider> _providers; //List of INavbarProvider instances to query
        private bool _visible = true; //If the navbar layout section should be executed at all
        /// <summary>
        /// Null until Build runs, and every member that reads it throws until then.
        /// </summary>
        private NavbarGroup _rootGroup; //Private ONLY ROOT NODE.  THIS is what is executed by rendering
        /// <summary>
        /// _activeId and _activeLabels are mutually exclusive. The static setters always clear one
        /// of them.
        /// </summary>
        private string _activeId;
        private string[] _activeLabels;

        public Navbar(IEnumerable<INavbarProvider> providers)
        {
            if (providers == null) { throw new ArgumentNullException("providers"); }
            // Sorted once here, so a missing dependency or a duplicate provider type throws when
            // the navbar is constructed.
            _providers = BuildProviderDependencyOrder(providers);
        }

        #region Public members

        /// <summary>
        /// Build the navbar from all the providers, with the given root group and id
        /// </summary>
        /// <param name="label">The label to give the root group, if you wish</param>
        /// <param name="id">The id (which is all that needs to be unique to the page) to give the group</param>
        public void Build(string label = "Menu", string id = "navbar")
        {
            if(string.IsNullOrEmpty(label)) { throw new ArgumentNullException("label"); }
            if(string.IsNullOrEmpty(id)) {  throw new ArgumentNullException("id"); }

            // The root gets an explicit id, so child ids start with it, for example
            // "navbar_Reports".
            var rootGroup = new NavbarGroupFactory(label).WithId(id);
            var fluentNavbar = new NavbarFactory(rootGroup);

            //For all the providers, add their nodes to the master node list
            foreach (var provider in _providers)
            {
                // A provider can edit or remove nodes added by the providers before it, so their
                // order matters.
                provider.Build(fluentNavbar);
            }

            //Now, with the root factory, build the nav bar
            _rootGroup = (NavbarGroup)rootGroup.BuildNode(null);
        }

        /// <summary>
        /// Return the calculated depth of the navbar, after building
        /// </summary>
        public int Depth
        {
            get
            {
                if (_rootGroup == null) { throw new InvalidOperationException("Build() must be called before the depth can be found"); }
                // Examples: an empty root gives 0, a root with links only gives 1, and a root with
                // a group of links gives 2.
                return ProbeDepth(0, _rootGroup);
            }
        }

        /// <summary>
        /// The base, or root, Id of the navbar
        /// </summary>
        public string BaseId
        {
            get
            {
                if (_rootGroup == null) { throw new InvalidOperationException("Build() must be called before the BaseId is set"); }
                return _rootGroup.Id;
            }
        }

        public VMNavbarGroup ToViewModel(HttpContext httpContext)
        {
            if (_rootGroup == null) { throw new InvalidOperationException("Build() must be called before the ViewModel can be constructed"); }
            return (VMNavbarGroup)_rootGroup.ToViewModel(httpContext);
        }
        #endregion //Public members

        #region Helper members

        /// <summary>
        /// Determine the max depth of the navbar nodes on all the children.  You can 'probe' the depth of any
        /// INavbarNode by passing a startDepth of 0
        /// </summary>
        /// <param name="startDepth"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        private static int ProbeDepth(int startDepth, NavbarGroup group)
        {
            //If this group has no children, it adds no level of depth
            if (!group.Children.Any()) { return startDepth; }

            //Otherwise, add one for this group
            startDepth++;

            //Get all the children that are themselves groups
            var childGroups = group.Children.OfType<NavbarGroup>().ToList();

            //If there aren't any, return the depth including this group
            if (!childGroups.Any()) { return startDepth; }

            //Otherwise, return the max of all subgroups
            return childGroups.Max(x => ProbeDepth(startDepth, x));
        }

        /// <summary>
        /// This one method orders a set of providers based on their dependency graph.  It uses
        /// the list of dependencies provided by each provider and relies on the DependencyGraph class
        /// to full a toplogical sort and give the order to process the providers so all dependenices
        /// are satisfied
        /// </summary>
        /// <param name="providers"></param>
        /// <returns></returns>
        private static IEnumerable<INavbarProvider> BuildProviderDependencyOrder(IEnumerable<INavbarProvider> providers)
        {
            //First, build a Type=>Object mapping so we can traverse objects by type
            var typeObjectMapping = providers.ToDictionary(x => x.GetType());

            //Graph the providers and their dependencies
            var graph = new DependencyGraph<INavbarProvider>(typeObjectMapping.Values,
                                                             t =>
                                                                 {
                                                                     //Get the dependenices from the provider
                                                                     var dependencies = t.Dependencies;
                                                                     return dependencies.Select(d =>
                                                                     {
                                                                         //Bug out if not registered
                                                                         if (!typeObjectMapping.ContainsKey(d))
                                                                         {
                                                                             // This check runs during the sort, so a dependency
                                                                             // that is not registered fails while ordering, not
                                                                             // while building.
                                                                             throw new Exception(string.Format("INavbarProvider object of type {0} not registered", d));
                                                                         }

                                                                         //Otherwise, return the object mapping
                                                                         return typeObjectMapping[d];
                                                                     });
                                                                 });

            var sorted = graph.GetSorted();
            // The sort output is reversed so that dependencies come before their dependents. This
            // relies on the order GetSorted returns.
            return sorted.Reverse().ToList(); //Reverse it after the toplogical sort
        }
        #endregion // Helper Members

        #region Default instance methods

        /// <summary>
        /// Use this to set the active id when you know exactly what the active id is.  
        /// Note that due to a label to id conversion being required, you may not know the expected id, and in that case you should
        /// ALWAYS want to use SetActiveIdFor over this method.  Effect is that if, for some reason, the active node in the navbar changes, this code will have to change
        /// too
        /// </summary>
        /// <param name="id"></param>
        public static void SetActiveId(string id)
        {
            // These static members change whichever Navbar the resolver returns. They only affect
            // the rendered navbar if it returns the same instance that was built.
            var navbar = DependencyResolver.Current.GetService<Navbar>();
            // Clearing the labels lets the explicit id take priority in ActiveId.
            navbar._activeLabels = null;
            navbar._activeId = id;
        }

        /// <summary>
        /// Use this to set the active id by specifying the labels to search for in sequence.
        /// This decouples the render process from the navbar startup, so THIS METHOD IS RECOMMENDED OVER SETACTIVEID
        /// when you know the hierarchy of labels but not the specific id, which is the normal case.
        /// For example, you can SetActiveIdFor("Accounting", "GL") for the top level element "Accounting" and second level element "GL"
        /// </summary>
        /// <param name="labels"></param>
        public static void SetActiveIdFor(params string[] labels)
        {
            var navbar = DependencyResolver.Current.GetService<Navbar>();
            // Storing labels instead of an id defers the id until ActiveId is read, after Build
            // knows the root id.
            navbar._activeLabels = labels;
            navbar._activeId = null;
        }

        /// <summary>
        /// Public property to set or return the visiblity state of the default navbar
        /// </summary>
        public static bool Visible
        {
            get { return DependencyResolver.Current.GetService<Navbar>()._visible; }
            set { DependencyResolver.Current.GetService<Navbar>()._visible = value; }
        }
        #endregion // Default Instance Methods

        /// <summary>
        /// Determines what the built out active ID is on this instance
        /// </summary>
        public string ActiveId
        {
            get
            {
                if (_rootGroup == null) { throw new InvalidOperationException("Build() must be called before the ActiveId can be returned"); }
                // With neither value set, this returns the root id itself.
                return _activeId ?? NavbarId.For(_rootGroup.Id, _activeLabels ?? new string[] { });
            }
        }

        /// <summary>
        /// IsVisible works on this instance, while the static Visible works on the instance from
        /// the resolver.
        /// </summary>
        public bool IsVisible
        {
            get { return _visible; }
            set { _visible = value; }
        }
    }
}
