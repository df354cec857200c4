using System;
using Pleasant.Templating;
using SyslogNet.Client;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a BelriZo SysLog.
    /// </summary>
    public interface ISysLog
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
        /// Gets or sets the syslog protocol facility.
        /// </summary>
        Facility Facility { get; set; }
        /// <summary>
        /// Gets or sets the syslog remote host.
        /// </summary>
        string Host { get; set; }
        /// <summary>
        /// Gets or sets whether syslog logging is enabled.
        /// </summary>
        bool IsEnabled { get; set; }
        /// <summary>
        /// Gets or sets the port to connect to the syslog remote host.
        /// </summary>
        short Port { get; set; }
    }
}
