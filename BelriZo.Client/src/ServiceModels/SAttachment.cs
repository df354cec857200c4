/*
 * A file attached to an entry, holding its raw bytes and the owning object's id.
 */
using System;

namespace BelriZo.Client.ServiceModels
{
    public class SAttachment
    {
        public Guid CredentialObjectId { get; set; }
        public string FileName { get; set; }
        public byte[] FileData { get; set; }
    }
}
