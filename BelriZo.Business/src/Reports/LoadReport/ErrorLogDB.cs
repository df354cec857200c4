/*
 * Copies an error log record into a plain object for the load report, taking its module, message,
 * exception text and creation time.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.Reports.LoadReport
{
    public class ErrorLogDB
    {
        public string Module { get; set; }
        public string Message { get; set; }
        public string Exception { get; set; }
        public DateTimeOffset? RecordCreatedAt { get; set; }

        /// <summary>
        /// The error argument must not be null, because the first property read would throw.
        /// </summary>
        public ErrorLogDB(IErrorLog error)
        {
            this.Module = error.Module;
            this.Message = error.Message;
            this.Exception = error.Exception;
            this.RecordCreatedAt = error.RecordCreatedAt;
        }
    }
}
