/*
 * Custom field record attached to one credential object, holding a name, a string value and a
 * CustomFieldType; the owner can be set directly or through SetCredentialObject with SetOptions.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface ICustomField : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        CustomFieldType FieldType { get; set; }
        string Name { get; set; }
        string Value { get; set; }

        ICredentialObject CredentialObject { get; set; }
        void SetCredentialObject(ICredentialObject value, SetOptions options);
    }
}
