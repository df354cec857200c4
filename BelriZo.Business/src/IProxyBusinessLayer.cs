using System;
using System.Collections.Generic;

namespace BelriZo.Business
{
    /// <summary>
    /// None of these calls takes a data context.
    /// </summary>
    public interface IProxyBusinessLayer
    {
        /// <summary>
        /// Create root certificate
        /// </summary>
        /// <param name="sourceRootCertificate"></param>
        Guid CreateRootCertificate(ProxyRootCertificate sourceRootCertificate);

        /// <summary>
        /// Read root certificate
        /// </summary>
        ProxyRootCertificate ReadRootCertificate();

        /// <summary>
        /// Read root id
        /// </summary>
        Guid ReadRootId();

        /// <summary>
        /// Read all possible URLs
        /// </summary>
        /// <returns></returns>
        IList<UrlValue> ReadAllPostUrls();

        /// <summary>
        /// Read all possible URLs to redirect to for log in.
        /// </summary>
        /// <returns></returns>
        IList<UrlValue> ReadAllRedirectUrls();

        /// <summary>
        /// Returns the placeholder data of one credential.
        /// </summary>
        Placeholder ReadPlaceholder(Guid credentialId);
    }
}
