using System;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a SshServerKeyHash.
    /// </summary>
    public interface ISshServerKeyHash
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
        /// Gets or sets the version of this record.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the server key hash.
        /// </summary>
        string ServerKeyHash { get; set; }
        /// <summary>
        /// Gets or sets the domain name of the server.
        /// </summary>
        string ServerName { get; set; }
    }
}
