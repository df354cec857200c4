using System;
using System.ComponentModel;
using MelveTec;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace Pleasant.Net.Mail.Logging
{
  /// <summary>
  /// Adds the common record fields and change notification to the MelveTec base record.
  /// </summary>
  public interface IModellerRecordBase : MelveTec.IModellerRecordBase, INotifyPropertyChanged
  {
    Guid Id {get; set;}
    DateTimeOffset? RecordCreatedAt {get; set;}
    DateTimeOffset? RecordModifiedAt {get; set;}
    /// <summary>
    /// A version counter kept with the creation and modification times.
    /// </summary>
    int RecordVersion {get; set;}
  }
}
