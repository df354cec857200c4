/*
 * Keeps a credential's cached ancestor lists in step with its group. Assigning CredentialGroup
 * stores the new group and then rebuilds two chains: the full ancestor chain and the chain visible
 * for permission inheritance. Each chain is the group's own list followed by this credential.
 */
namespace BelriZo.Business.Data
{
    using System;
    using System.Linq;
    using Castle.ActiveRecord;
    using Pleasant.Extensions;

    [ActiveRecordAttribute(DiscriminatorValue = "Credential", Lazy = true)]
    public partial class Credential : CredentialBase
    {
        public override ICredentialGroup CredentialGroup
        {
            get
            {
                return base.CredentialGroup;
            }
            set
            {
                base.CredentialGroup = value;
                // These rebuilds run on every assignment, even one that leaves the group
                // unchanged.
                RecalculateAncestors();
                RecalculateBlockingAncestors();
            }
        }

        public override void RecalculateAncestors()
        {
            Ancestors.SynchronizeFrom(
                    (CredentialGroup == null ?
                     Enumerable.Empty<ICredentialObject>() :
                     CredentialGroup.Ancestors)
                    .ConcatItem(this)
                );
        }

        public override void RecalculateBlockingAncestors()
        {
            // Blocking cuts the visible chain to this credential alone. If the group's visible
            // chain is [Root, A], the result is [this] when blocked and [Root, A, this] otherwise.
            if (PermissionInheritanceBlocked)
            {
                VisibleAncestors.SynchronizeFrom(this.ToEnumerable());
                return;
            }
            VisibleAncestors.SynchronizeFrom(
                    (CredentialGroup == null ?
                     Enumerable.Empty<ICredentialObject>() :
                     CredentialGroup.VisibleAncestors)
                    .ConcatItem(this)
                );
        }

        public override ICredentialGroup GetParent()
        {
            return CredentialGroup;
        }
    }
}
