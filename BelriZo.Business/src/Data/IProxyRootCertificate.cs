using System;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a ProxyRootCertificate.
    /// </summary>
    public interface IProxyRootCertificate
    : IModellerRecordBase
    {
        /// <summary>
        /// Gets or sets the unique identifier of the Certificate.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the creation date of the Certificate.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the modified date of the Certificate.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of this saved value.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the PEM Certificate.
        /// </summary>
        string Certificate { get; set; }
        /// <summary>
        /// Gets or sets the PEM Key.
        /// </summary>
        string Key { get; set; }
    }
}
