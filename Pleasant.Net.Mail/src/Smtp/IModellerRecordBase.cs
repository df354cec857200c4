/*
 * Extends the MelveTec record contract with change notification plus a Guid identity, nullable
 * creation and modification timestamps, and an integer version.
 */
using System;
using System.ComponentModel;
using Castle.ActiveRecord;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using MelveTec;

namespace Pleasant.Net.Mail.Smtp
{
    public interface IModellerRecordBase : MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }
    }
}
