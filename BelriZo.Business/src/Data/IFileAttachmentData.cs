/*
 * Record holding raw file bytes, with a FileAttachments list, so one data record can sit behind
 * several attachment records.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
    public interface IFileAttachmentData : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        byte[] FileData { get; set; }

        IObservableList<IFileAttachment> FileAttachments { get; }
    }
}
