/*
 * Describes one IP filtering rule: an action applied to an IP range held as a plain string, linked
 * to a user policy. It carries the same id, timestamps and version as the other records.
 */
using System;
using System.ComponentModel;
using BeltaTor.Model;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    public interface IIpFilteringPolicy :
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
        IpFilteringAction Action { get; set; }
        string IpRange { get; set; }
        IUserPolicy UserPolicy { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the owning user policy with a SetOptions value, alongside the plain property
        /// setter.
        /// </summary>
        void SetUserPolicy(IUserPolicy value, SetOptions options);

        #endregion Methods
    }
}
