using System;
using System.Linq;

namespace Pleasant.Web.Mvc.Navbar.Fluent
{
    public static class NavbarGroupFactoryMethods
    {
        /// <summary>
        /// Uses an anonymous method to make it easier to construct children for a group
        /// without duplicating lots of variables
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="factory"></param>
        /// <param name="listBuilder"></param>
        /// <returns></returns>
        public static T Children<T>(this T factory, Action<NavbarGroupListFactory> listBuilder) where T : NavbarGroupFactory
        {
            // The builder runs right away against the same group, so it adds to existing children
            // and does not replace them.
            if (listBuilder == null) { throw new ArgumentNullException("listBuilder"); }

            listBuilder(new NavbarGroupListFactory(factory));
            return factory;
        }

        public static TNode AddNode<T, TNode>(this T factory, TNode node) where T : NavbarGroupListFactory
            where TNode : NavbarNodeFactory
        {
            if (node == null) { throw new ArgumentNullException("node"); }

            // Duplicates are not checked, so adding an equal node twice keeps both copies.
            factory.GroupFactory.Children.Add(node);
            return node;
        }

        public static void RemoveNode<T, TNode>(this T factory, TNode node) where T : NavbarGroupListFactory
            where TNode : NavbarNodeFactory
        {
            if (node == null) { throw new ArgumentNullException("node"); }
            // Removes the first child equal to node by Id, or by Label when no Id is set, so a
            // fresh factory with the same key can remove a node another provider added.
            factory.GroupFactory.Children.Remove(node);
        }

        public static TNode FindNode<TNode>(this NavbarGroupListFactory factory, string idOrLabel) where TNode : NavbarNodeFactory
        {
            if (string.IsNullOrEmpty(idOrLabel)) { throw new ArgumentNullException("idOrLabel"); }

            // SingleOrDefault throws when more than one child of this type matches. It returns
            // null when none match, and searches direct children only.
            return factory.GroupFactory.Children.OfType<TNode>().SingleOrDefault(x => x.MatchIdOrLabel(idOrLabel));
        }

        /// <summary>
        /// Adds an group with the specified label (or Id) and allows you to specify it's children
        /// without specifying the groupListBuilder
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="label"></param>
        /// <returns></returns>
        public static NavbarGroupFactory AddGroup<T>(this T factory, string label) where T : NavbarGroupListFactory
        {
            // The new group has no children yet. Call Children on the returned factory to fill it.
            var newGroupFactory = new NavbarGroupFactory(label);
            AddNode(factory, newGroupFactory);
            return newGroupFactory;
        }

        /// <summary>
        /// Edit an existing group
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="factory"></param>
        /// <param name="idOrLabel"></param>
        /// <param name="listBuilder"></param>
        public static void EditGroup<T>(this T factory, string idOrLabel, Action<NavbarGroupListFactory> listBuilder) where T : NavbarGroupListFactory
        {
            if (string.IsNullOrEmpty(idOrLabel)) { throw new ArgumentNullException("idOrLabel"); }
            if (listBuilder == null) { throw new ArgumentNullException("listBuilder"); }

            // Only a direct child that is a group can be edited. Nested groups need nested
            // EditGroup calls.
            var group = FindNode<NavbarGroupFactory>(factory, idOrLabel);
            if (group == null)
                throw new Exception(string.Format("Unable to locate group with id or label {0}", idOrLabel));
            group.Children(listBuilder);
        }
    }
}
