/*
 * Credential object that forms a tree: each group has a parent link and a list of child groups. It
 * holds credentials, has an owner user, and lists the credential hosts allowed for it.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data
{
    public interface ICredentialGroup : ICredentialObject
    {
        DateTimeOffset Created { get; set; }
        DateTimeOffset? Expires { get; set; }
        DateTimeOffset Modified { get; set; }
        string Name { get; set; }
        string Notes { get; set; }
        bool PermissionInheritanceBlocked { get; set; }
        string ProxyPlaceholderPassword { get; set; }
        string ProxyPlaceholderUsername { get; set; }
        string UniqueIdentifier { get; set; }
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        /// <summary>
        /// Credentials and Children hold the group's two kinds of contents, entries and subgroups.
        /// </summary>
        IObservableList<ICredential> Credentials { get; }
        IObservableList<ICredentialGroup> Children { get; }
        IObservableList<ICredentialHost> AllowedCredentialHosts { get; }

        /// <summary>
        /// Parent and Owner each have a plain setter and a Set method taking SetOptions; IsRoot
        /// below is get-only.
        /// </summary>
        ICredentialGroup Parent { get; set; }
        IUser Owner { get; set; }
        void SetParent(ICredentialGroup value, SetOptions options);
        void SetOwner(IUser value, SetOptions options);
        bool UserCanSeeDescendantOfInvisibleGroup(IUser user);
        bool IsRoot { get; }
        List<IUser> Users { get; }
    }
}
