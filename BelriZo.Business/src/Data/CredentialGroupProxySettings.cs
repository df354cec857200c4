/*
 * Holds a credential group's id and title, its own password and name next to its parent's, flags
 * to inherit each of them, and root and edit flags. It has no behaviour of its own.
 */
using System;
using Pleasant.Collections;
using Pleasant.Processing;

namespace BelriZo.Business.Data
{
    public class CredentialGroupProxySettings
    {
        public Guid CredentialGroupId { get; set; }
        public string CredentialGroupTitle { get; set; }
        public Boolean InheritPassword { get; set; }
        public Boolean InheritName { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string ParentPassword { get; set; }
        public string ParentName { get; set; }
        public Boolean IsRoot { get; set; }
        public Boolean CanEdit { get; set; }
    }
}
