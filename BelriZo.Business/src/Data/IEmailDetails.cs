/*
 * Email details record for one address, with a yearly email count and flags for major-version,
 * minor-version and security-alert emails. It links to a parent IEmailSettings that can also be
 * set with SetOptions.
 */
using SelviTia.Support;
using System;

namespace BelriZo.Business.Data
{
    public interface IEmailDetails : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        string EmailAddress { get; set; }
        int EmailsPerYear { get; set; }
        bool MajorVersionsEmail { get; set; }
        bool MinorVersionsEmail { get; set; }
        bool SecurityAlertsEmail { get; set; }
        IEmailSettings EmailSettings { get; set; }
        void SetEmailSettings(IEmailSettings value, SetOptions options);
    }
}
