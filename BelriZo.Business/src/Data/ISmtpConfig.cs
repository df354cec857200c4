using System;
using System.Linq;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines a BelriZo SmtpConfig interface.
    /// </summary>
    public interface ISmtpConfig
    : IModellerRecordBase, IAuditNamed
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
        /// Gets or sets whether the SMTP configuration is enabled.
        /// </summary>
        bool Enabled { get; set; }
        /// <summary>
        /// Gets or sets whether SMTP should use SSL.
        /// </summary>
        bool EnableSsl { get; set; }
        /// <summary>
        /// Gets or sets the email address to use as the "from" address in emails.
        /// </summary>
        string From { get; set; }
        /// <summary>
        /// Gets or sets the DNS host to use when connecting to SMTP.
        /// </summary>
        string Host { get; set; }
        /// <summary>
        /// Gets or sets the password to use when connecting to SMTP.
        /// </summary>
        string Password { get; set; }
        /// <summary>
        /// Gets or sets the port to use when connecting to SMTP.
        /// </summary>
        int? Port { get; set; }
        /// <summary>
        /// Gets or sets the username to use when connecting to SMTP.
        /// </summary>
        string Username { get; set; }
    }
}
