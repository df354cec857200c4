/*
 * Error log record storing the exception, message and module as strings, alongside the usual id,
 * timestamps and version.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface IErrorLog : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        string Exception { get; set; }
        string Message { get; set; }
        string Module { get; set; }
    }
}
