/*
 * Converts a file attachment between the data model and a flat object holding ids, name and bytes.
 * It can also compare the flat object with a model by name and content.
 */
using System;
using System.Linq;
using BelriZo.Business.Data;

namespace BelriZo.Business {
    public class FileAttachment {
        public Guid Id {get; set;}
        public Guid CredentialObjectId {get; set;}
        public String FileName {get; set;}
        public Byte[] FileData {get; set;}
        public Guid? FileDataId { get; set; }

        /// <summary>
        /// Reads through FileAttachmentData and CredentialObject, so the model must have both set.
        /// </summary>
        public static FileAttachment FromDataModel(IFileAttachment model) {
            return new FileAttachment() {
                Id = model.Id,
                FileName = model.FileName,
                FileData = model.FileAttachmentData.FileData,
                CredentialObjectId = model.CredentialObject.Id,
                FileDataId = model.FileAttachmentData.Id
            };
        }

        /// <summary>
        /// Writes back only the name and the bytes; the model's ids stay unchanged.
        /// </summary>
        internal void CopyToDataModel(IFileAttachment model) {
            model.FileName = this.FileName;
            model.FileAttachmentData.FileData = this.FileData;
        }

        public bool EqualToModel(IFileAttachment file) {
            // Compares the bytes element by element with SequenceEqual, not by array reference.
            return this.FileName == file.FileName && this.FileData.SequenceEqual(file.FileAttachmentData.FileData);
        }
    }
}
