/*
 * Describes where a navbar node goes in a list. Callers get a position from a static factory and
 * then call AddNodeToList, which inserts the node in place. Each factory returns a new private
 * subclass: by index, at the end, or next to an existing node found by Id or Label.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pleasant.Web.Mvc.Navbar
{
    public abstract class NavbarPostion
    {
        /// <summary>
        /// Each read builds a new IndexPosition(0), so the node is inserted ahead of all current
        /// entries.
        /// </summary>
        public static NavbarPostion First
        {
            get
            {
                return new IndexPosition(0);
            }
        }

        public static NavbarPostion Last 
        {
            get 
            {
                return new LastPosition();
            }
        }

        public static NavbarPostion AtIndex(int index)
        {
            return new IndexPosition(index);
        }

        public static NavbarPostion Before(string idOrLabel)
        {
            return new BeforePosition(idOrLabel);
        }

        public static NavbarPostion After(string idOrLabel)
        {
            return new AfterPosition(idOrLabel);
        }

        public abstract void AddNodeToList(IList<INavbarNode> list, INavbarNode node);

        private class IndexPosition : NavbarPostion
        {
            private readonly int _index;

            public IndexPosition(int index)
            {
                // Zero is accepted, and the check runs when the position is created rather than
                // when it is used.
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException("index", "Index must be positive.");
                }

                _index = index;
            }

            public override void AddNodeToList(IList<INavbarNode> list, INavbarNode node)
            {
                // The upper bound is left to the list; List<T> throws ArgumentOutOfRangeException
                // when the index is greater than Count.
                list.Insert(_index, node);
            }
        }

        private class LastPosition : NavbarPostion
        {
            public override void AddNodeToList(IList<INavbarNode> list, INavbarNode node)
            {
                list.Add(node);
            }
        }

        private class BeforePosition : NavbarPostion
        {
            private readonly string _idOrLabel;

            public BeforePosition(string idOrLabel)
            {
                if (string.IsNullOrEmpty(idOrLabel)) { throw new ArgumentNullException("idOrLabel"); }

                _idOrLabel = idOrLabel;
            }

            public override void AddNodeToList(IList<INavbarNode> list, INavbarNode node)
            {
                // A node matches when its Id equals the text exactly or its Label equals it
                // ignoring case. If two nodes match, SingleOrDefault throws
                // InvalidOperationException.
                var find = list.SingleOrDefault(x => string.Equals(x.Id, _idOrLabel) || string.Equals(x.Label, _idOrLabel, StringComparison.InvariantCultureIgnoreCase));

                // If no node matches, a plain Exception is thrown and the list is left unchanged.
                if (find == null)
                {
                    throw new Exception("Unable to locate Id " + _idOrLabel);
                }

                var index = list.IndexOf(find);
                // Inserting at the found index pushes the match and every later node back by one.
                list.Insert(index, node);
            }
        }

        private class AfterPosition : NavbarPostion
        {
            private readonly string _idOrLabel;

            public AfterPosition(string idOrLabel)
            {
                if (string.IsNullOrEmpty(idOrLabel)) { throw new ArgumentNullException("idOrLabel"); }

                _idOrLabel = idOrLabel;
            }

            public override void AddNodeToList(IList<INavbarNode> list, INavbarNode node)
            {
                var find = list.SingleOrDefault(x => string.Equals(x.Id, _idOrLabel) || string.Equals(x.Label, _idOrLabel, StringComparison.InvariantCultureIgnoreCase));

                if(find == null)
                {
                    throw new Exception("Unable to locate Id " + _idOrLabel);
                }

                var index = list.IndexOf(find);
                // Example: with [A, B, C], After("B") finds index 1 and inserts at 2, giving [A,
                // B, X, C]. When the match is last, index+1 equals Count, which appends.
                list.Insert(index+1, node);
            }
        }
    }
}
