/*
 * Extends the MelveTec record base and INotifyPropertyChanged with a Guid identity, nullable
 * creation and modification timestamps, and an integer record version.
 */
using MelveTec;
using System;
using System.Linq.Expressions;
using Pleasant.Extensions;
using SelviTia.Support;
using System.ComponentModel;

namespace BelriZo.MultiTenantDemo.Data.Model
{
    public interface IModellerRecordBase : MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }
    }
}
