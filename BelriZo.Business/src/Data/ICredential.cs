/*
 * Credential entry record. It extends a credential object with login fields (username, URL,
 * password bytes, directory distinguished name), access tokens, proxy URL and session record
 * lists, and the credential group it belongs to.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.Collections.Generic;

namespace BelriZo.Business.Data
{
    public interface ICredential : ICredentialObject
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

        string DirectoryDistinguishedName { get; set; }
        /// <summary>
        /// Password is a byte array; the string form is PlainTextPassword further down.
        /// </summary>
        byte[] Password { get; set; }
        string Url { get; set; }
        string Username { get; set; }
        IObservableList<ICredentialAccessToken> CredentialAccessTokens { get; }
        IObservableList<IProxyPostUrl> ProxyPostUrls { get; }
        IObservableList<IProxyRedirectUrl> ProxyRedirectUrls { get; }
        IObservableList<IProxySessionRecord> ProxySessionRecords { get; }

        /// <summary>
        /// The group link has a plain setter and a Set method that takes SetOptions.
        /// </summary>
        ICredentialGroup CredentialGroup { get; set; }
        void SetCredentialGroup(ICredentialGroup value, SetOptions options);
        string PlainTextPassword { get; set; }
        /// <summary>
        /// Path, Users and ProxyCredentialUrls are get-only, so callers can read them but not
        /// assign them.
        /// </summary>
        string Path { get; }
        List<IUser> Users { get; }
        CredentialUrls ProxyCredentialUrls { get; }
    }
}
