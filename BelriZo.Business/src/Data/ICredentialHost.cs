/*
 * Credential host record described by host type, JSON config, enabled flag, schedule string and
 * trigger id. It lists the credential objects scheduled against it and links to an owning
 * credential group and a password profile.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Business.Data
{
    public interface ICredentialHost : IModellerRecordBase, IAuditNamed
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        string ConfigJson { get; set; }
        CredentialHostType HostType { get; set; }
        bool IsEnabled { get; set; }
        string Name { get; set; }
        string Schedule { get; set; }
        Guid TriggerId { get; set; }

        IObservableList<ICredentialObject> ScheduledCredentialObjects { get; }

        /// <summary>
        /// Both links have a Set method taking SetOptions besides the plain setter.
        /// </summary>
        ICredentialGroup OwnerCredentialGroup { get; set; }
        IPasswordProfile PasswordProfile { get; set; }
        void SetOwnerCredentialGroup(ICredentialGroup value, SetOptions options);
        void SetPasswordProfile(IPasswordProfile value, SetOptions options);
    }
}
