/*
 * Describes a visibility record that ties a credential object to a role and a user, with the usual
 * id, timestamps and version. Its access rows are exposed only as an observable list without a
 * setter.
 */
using System;
using System.ComponentModel;
using BeltaTor.Model;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    public interface ICredentialObjectVisibility :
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
        ICredentialObject CredentialObject { get; set; }
        IRole Role { get; set; }
        IUser User { get; set; }
        /// <summary>
        /// Callers can change this list's contents but cannot replace the list.
        /// </summary>
        IObservableList<IAccessRow> AccessRows { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Each reference property also has a setter method that takes SetOptions.
        /// </summary>
        void SetCredentialObject(ICredentialObject value, SetOptions options);
        void SetRole(IRole value, SetOptions options);
        void SetUser(IUser value, SetOptions options);

        #endregion Methods
    }
}
