/*
 * Describes an archive settings record with an id, creation and modification timestamps, a record
 * version, an on/off switch and the credential group used as the archive folder. It implements
 * several record base interfaces from different namespaces.
 */
using System;
using System.ComponentModel;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    public interface IArchiveSettings :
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
        bool ArchiveEnabled { get; set; }
        ICredentialGroup ArchiveFolder { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the folder through a SetOptions value, as an alternative to the plain property
        /// setter.
        /// </summary>
        void SetArchiveFolder(ICredentialGroup value, SetOptions options);

        #endregion Methods
    }
}
