/*
 * Describes one level of a credential group by id, name, blocked flag and whether it has children,
 * with equality and hashing based only on Id.
 */
using System;

namespace BelriZo.Business
{
    public class CredentialGroupLevel
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool Blocked { get; set; }
        public bool HasChildren { get; set; }

        public CredentialGroupLevel(Guid id, string name, bool blocked, bool hasChildren)
        {
            Id = id;
            Name = name;
            Blocked = blocked;
            HasChildren = hasChildren;
        }

        /// <summary>
        /// Levels with the same Id but different names or flags compare equal, so a set keeps just
        /// one of them.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CredentialGroupLevel;
            if (other == null)
                return false;

            return Id.Equals(other.Id);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

    }
}
