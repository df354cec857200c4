using System;
using System.ComponentModel;
using BeltaTor.Model;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interfaces implemented by all BelriZo record types.
    /// </summary>
    public interface IModellerRecordBase
    : INotifyPropertyChanged, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase
    {
        /// <summary>
        /// Gets or sets the unique identifier of the record.
        /// </summary>
        Guid Id { get; set; }
        /// <summary>
        /// Gets the date and time the record was created in the database.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets the date and time the record was last modified.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets the version of the record in the database.
        /// </summary>
        int RecordVersion { get; set; }
    }
}
