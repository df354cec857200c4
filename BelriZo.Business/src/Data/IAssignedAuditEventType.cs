/*
 * Describes a stored setting for one audit event type. Only Enabled and Identifier can be written;
 * name, description, item type, categories, group, message builder and the Unused flag are
 * read-only.
 */
using System;
using System.ComponentModel;

namespace BelriZo.Business.Data
{
    public interface IAssignedAuditEventType : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged, IAuditNamed
    {
        Guid Id
        {
            get;
            set;
        }

        DateTimeOffset? RecordCreatedAt
        {
            get;
            set;
        }

        DateTimeOffset? RecordModifiedAt
        {
            get;
            set;
        }

        int RecordVersion
        {
            get;
            set;
        }

        bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// A Guid for the event type itself, kept separate from the record's own Id.
        /// </summary>
        Guid Identifier
        {
            get;
            set;
        }

        string Name { get; }

        string Description { get; }

        ItemType ItemType { get;  }

        string[] CategoryList { get; }

        string Group { get; }

        /// <summary>
        /// Builds the message text for an event from its AuditArguments.
        /// </summary>
        Func<AuditArguments, string> GetMessage { get; }

        bool Unused { get;  }
    }
}
