/*
 * Installation record whose only field beyond id, timestamps and version is the InstallationId
 * GUID.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface IInstall : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        Guid InstallationId { get; set; }
    }
}
