/*
 * File attachment record that names a file and links one credential object to a separate
 * IFileAttachmentData record holding the bytes; both links have Set methods taking SetOptions.
 */
using SelviTia.Support;
using System;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Business.Data
{
    public interface IFileAttachment : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        string FileName { get; set; }

        ICredentialObject CredentialObject { get; set; }

        IFileAttachmentData FileAttachmentData { get; set; }
        void SetCredentialObject(ICredentialObject value, SetOptions options);
        void SetFileAttachmentData(IFileAttachmentData value, SetOptions options);
    }
}
