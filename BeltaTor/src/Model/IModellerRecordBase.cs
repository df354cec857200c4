/*
 * The shared identity fields every record carries: id, creation and change times, and a version
 * number.
 */
using System;
using System.ComponentModel;

namespace BeltaTor.Model
{
    public interface IModellerRecordBase : MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// RecordVersion is an int version counter kept on each record.
        /// </summary>
        int RecordVersion { get; set; }
    }
}
