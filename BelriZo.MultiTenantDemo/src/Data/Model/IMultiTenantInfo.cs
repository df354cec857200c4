/*
 * Describes one tenant record. It re-declares the base record members with new and adds a creation
 * time, database name, host, and nullable proxy and SSH ports; ProxyCreator fills SshPort later
 * when a record lacks one.
 */
using System;
using System.Linq.Expressions;
using MelveTec;
using Pleasant.Extensions;
using SelviTia.Support;

namespace BelriZo.MultiTenantDemo.Data.Model
{
    public interface IMultiTenantInfo : IModellerRecordBase
    {
        new Guid Id { get; set; }
        new DateTimeOffset? RecordCreatedAt { get; set; }
        new DateTimeOffset? RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
        DateTimeOffset? Created { get; set; }
        string DatabaseName { get; set; }
        string Host { get; set; }
        int? Port { get; set; }
        int? SshPort { get; set; }
    }
}
