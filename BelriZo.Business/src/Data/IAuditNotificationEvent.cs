using System;
using System.ComponentModel;
using BeltaTor.Model;
using Pleasant.Net.Mail.Smtp;
using Pleasant.Processing;
using Pleasant.Templating;
using Pleasant.VirtualFileSystem;
using MelveTec;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the reporting structure for the NotificationList entity
    /// </summary>
    public interface IAuditNotificationEvent
        : IAuditEvent
    {
        /// <summary>
        /// The human-readable message shown for this notification audit record.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Nullable, so a record can exist without a linked item.
        /// </summary>
        Guid? ItemId { get; set; }

        string ItemPath { get; set; }

        string JsonString { get; set; }

        AuditStatusEnum? Status { get; set; }

        /// <summary>
        /// Free text entered with the action; it may be null.
        /// </summary>
        string UsageComment { get; set; }


        /// <summary>
        /// Gets or sets the value of the 'Id' column.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Reports the date/time at which the row was created.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }

        /// <summary>
        /// Reports the date/time at which the row was modified (including creation).
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }

        /// <summary>
        /// Reports the version of this row. Every time a row is modified, this number is increased by one.
        /// </summary>
        int RecordVersion { get; set; }
    }
}
