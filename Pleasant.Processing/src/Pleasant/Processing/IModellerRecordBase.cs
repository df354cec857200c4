/*
 * Record contract that joins the MelveTec base interface and property-change notification with an
 * id, created and modified times, and a version number.
 */
using System;
using System.ComponentModel;
using MelveTec;
using Pleasant.Watchers;

namespace Pleasant.Processing
{
  public interface IModellerRecordBase : MelveTec.IModellerRecordBase, INotifyPropertyChanged
  {
    Guid Id { get; set; }

    DateTimeOffset? RecordCreatedAt { get; set; }
    DateTimeOffset? RecordModifiedAt { get; set; }
    int RecordVersion { get; set; }
  }
}
