using System;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by an RdpTargetThumbprint.
    /// </summary>
    public interface IRdpTargetThumbprint
    : IModellerRecordBase
    {
        /// <summary>
        /// Gets or sets the unique identifier of the object.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the creation date of the record.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the last modified date of the record.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of this saved value.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the name of the target server.
        /// </summary>
        string ServerName { get; set; }
        /// <summary>
        /// Gets or sets the thumbprint of the target server's certificate.
        /// </summary>
        string Thumbprint { get; set; }

    }
}
