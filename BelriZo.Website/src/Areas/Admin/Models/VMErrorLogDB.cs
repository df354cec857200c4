/*
 * Copies an IErrorLog record's module, message, exception text and creation time into display
 * fields. The error passed in must not be null.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMErrorLogDB
    {
        public string Module { get; set; }
        public string Message { get; set; }
        public string Exception { get; set; }
        public DateTimeOffset? RecordCreatedAt { get; set; }

        public VMErrorLogDB(IErrorLog error)
        {
            Module = error.Module;
            Message = error.Message;
            Exception = error.Exception;
            RecordCreatedAt = error.RecordCreatedAt;
        }
    }
}
