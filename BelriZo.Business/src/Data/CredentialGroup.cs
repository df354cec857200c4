/*
 * Models a tree of credential groups and keeps each group's cached ancestry lists consistent with
 * its place in the tree. Static helpers walk the Parent chain upward to detect cyclic moves, find
 * the lowest shared ancestor and fetch the single root group. Assigning Parent recomputes
 * Ancestors and VisibleAncestors, and both recalculations recurse into the group's credentials and
 * child groups so the whole subtree is refreshed.
 */
using System.Collections.Generic;
using System.Linq;
using Castle.ActiveRecord;
using MelveTec;
using Pleasant.Extensions;

namespace BelriZo.Business.Data
{
    [ActiveRecord(DiscriminatorValue = "CredentialGroup", Lazy = true)]
    public class CredentialGroup : CredentialGroupBase
    {
        /// <summary>
        /// True when source has the same Id as dest or as one of dest's ancestors, since placing
        /// source under dest would then form a loop.
        /// </summary>
        public static bool MoveCreatesCircularReference(ICredentialGroup source, ICredentialGroup dest)
        {
            for (var curr = dest; curr != null; curr = curr.Parent)
            {
                if (curr.Id == source.Id)
                    return true;
            }
            return false;
        }
        public static ICredentialGroup LowestCommonAncestor(ICredentialGroup source, ICredentialGroup dest)
        {
            var sourceAncestry = new List<ICredentialGroup>();
            var destAncestry = new List<ICredentialGroup>();

            for (var curr = source; curr != null; curr = curr.Parent)
            {
                sourceAncestry.Add(curr);
            }
            for (var curr = dest; curr != null; curr = curr.Parent)
            {
                destAncestry.Add(curr);
            }
            // Reversing puts the root first, so the shared prefix of the two chains can be
            // compared index by index.
            sourceAncestry.Reverse();
            destAncestry.Reverse();

            var idx = 0;

            for (; idx < sourceAncestry.Count && idx < destAncestry.Count; idx++)
            {
                if (sourceAncestry[idx].Id != destAncestry[idx].Id)
                    break;
            }

            // For chains root,A,B and root,A,C the loop stops at index 2 and returns A; null when
            // the roots differ or a chain is empty.
            return idx == 0 ? null : sourceAncestry[idx - 1];
        }

        public static ICredentialGroup GetRootGroup()
        {
            using (var scope = new DataScope())
            {
                // Single throws unless exactly one group has no parent.
                return scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null);
            }
        }

        public override ICredentialGroup Parent
        {
            get { return base.Parent; }
            set
            {
                base.Parent = value;
                // Runs after the assignment so the new parent's lists are the ones read.
                RecalculateAncestors();
                RecalculateBlockingAncestors();
            }
        }

        public override void RecalculateAncestors()
        {
            Ancestors.SynchronizeFrom((Parent == null ? Enumerable.Empty<ICredentialObject>() : Parent.Ancestors).ConcatItem(this));
            foreach (var cred in Credentials)
            {
                cred.RecalculateAncestors();
            }
            foreach (var child in Children)
            {
                child.RecalculateAncestors();
            }
        }

        public override void RecalculateBlockingAncestors()
        {
            if (PermissionInheritanceBlocked)
            {
                // Blocked inheritance makes the group its only visible ancestor, hiding everything
                // above it.
                VisibleAncestors.SynchronizeFrom(this.ToEnumerable());
            }
            else
            {
                VisibleAncestors.SynchronizeFrom((Parent == null
                    ? Enumerable.Empty<ICredentialObject>()
                    : Parent.VisibleAncestors).ConcatItem(this));
            }
            foreach (var cred in Credentials)
            {
                cred.RecalculateBlockingAncestors();
            }
            foreach (var child in Children)
            {
                child.RecalculateBlockingAncestors();
            }
        }

        public override ICredentialGroup GetParent()
        {
            return Parent;
        }
    }
}
