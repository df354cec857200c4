/*
 * Holds one node of the credential tree, a group or a credential, with its name and whether it can
 * be expanded. Equality and hashing use only Id, so instances with the same Id but different names
 * compare equal.
 */
using System;

namespace BelriZo.Business.Reports.CredentialAccessReport
{
    public class CredentialAccessLevel
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool? HasChildren { get; set; }

        public override bool Equals(object obj)
        {
            var d = obj as CredentialAccessLevel;
            return d != null ? Id.Equals(d.Id) : false;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
