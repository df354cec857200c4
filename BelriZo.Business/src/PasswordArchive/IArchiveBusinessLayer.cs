using System;
using BelriZo.Business.Data;
namespace BelriZo.Business.PasswordArchive
{
    /// <summary>
    /// Provides methods for managing the password archive.
    /// </summary>
    public interface IArchiveBusinessLayer
    {
        /// <summary>
        /// Enables the password archive.
        /// </summary>
        void EnableArchive(IBelriZoOperationContext context, bool blockInheritance, Nullable<Guid> permissionSetId = default(Nullable<Guid>), Nullable<Guid> roleId = default(Nullable<Guid>), Nullable<Guid> userId = default(Nullable<Guid>));
        /// <summary>
        /// Disables the password archive.
        /// </summary>
        void DisableArchive(IBelriZoOperationContext context, bool blockInheritance, Nullable<Guid> permissionSetId = default(Nullable<Guid>), Nullable<Guid> roleId = default(Nullable<Guid>), Nullable<Guid> userId = default(Nullable<Guid>));
        /// <summary>
        /// Moves a credential group to the password archive.
        /// </summary>
        void ArchiveCredentialGroup(IBelriZoOperationContext dataContext, Guid credentialGroupId, string usageComment = null);
        /// <summary>
        /// Moves a credential to the password archive.
        /// </summary>
        void ArchiveCredential(IBelriZoOperationContext dataContext, Guid credentialId, bool cascade = false, string usageComment = null);
        /// <summary>
        /// Moves a credential group out of the password archive.
        /// </summary>
        void RestoreCredentialGroup(IBelriZoOperationContext dataContext, CredentialGroup sourceCredentialGroup, string usageComment = null);
        /// <summary>
        /// Moves a credential out of the password archive.
        /// </summary>
        void RestoreCredential(IBelriZoOperationContext dataContext, Credential credential, string usageComment = null);
        /// <summary>
        /// Gets the archive credential group.
        /// </summary>
        ICredentialGroup GetArchive(IBelriZoOperationContext context);
    }
}
