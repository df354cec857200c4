/*
 * Describes a named logging filter with a string status, an optional start and end date, and
 * observable lists of assigned audit event types and users. Unlike the other record interfaces
 * here, it declares no setter methods.
 */
using System;
using System.ComponentModel;
using BeltaTor.Model;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    public interface ILoggingFilter :
        IModellerRecordBase,
        INotifyPropertyChanged,
        BeltaTor.Model.IModellerRecordBase,
        MelveTec.IModellerRecordBase,
        Pleasant.Processing.Database.IModellerRecordBase,
        Pleasant.Templating.IModellerRecordBase,
        Pleasant.VirtualFileSystem.IModellerRecordBase
    {
        #region Properties

        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }
        /// <summary>
        /// Both dates are nullable, so a filter may have no start, no end, or neither.
        /// </summary>
        DateTimeOffset? EndDate { get; set; }
        string Name { get; set; }
        DateTimeOffset? StartDate { get; set; }
        string Status { get; set; }
        IObservableList<IAssignedAuditEventType> EventTypes { get; }
        IObservableList<IUser> Users { get; }

        #endregion Properties
    }
}
