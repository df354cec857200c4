/*
 * Describes a stored access record linking a credential object, a permission set, a role and a
 * user, with an optional expiry time. It combines several record-base interfaces with change
 * notification and audit naming. Each reference property also has a Set method that takes
 * SetOptions.
 */
using System;
using System.ComponentModel;
using BeltaTor.Model;

namespace BelriZo.Business.Data
{
    public interface IAccessRow : IModellerRecordBase, BeltaTor.Model.IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged, IAuditNamed
    {
        Guid Id
        {
            get;
            set;
        }

        DateTimeOffset? RecordCreatedAt
        {
            get;
            set;
        }

        DateTimeOffset? RecordModifiedAt
        {
            get;
            set;
        }

        int RecordVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a record may carry no expiry value at all.
        /// </summary>
        DateTimeOffset? AccessExpiry
        {
            get;
            set;
        } 
        
        ICredentialObject CredentialObject
        {
            get;
            set;
        }
        
        IPermissionSet PermissionSet
        {
            get;
            set;
        }
        
        IRole Role
        {
            get;
            set;
        }
        
        IUser User
        {
            get;
            set;
        }

        /// <summary>
        /// Sets CredentialObject with SetOptions, which the plain property setter cannot pass; the
        /// other Set methods below follow the same pattern for their properties.
        /// </summary>
        void SetCredentialObject(ICredentialObject value, SelviTia.Support.SetOptions options);

        void SetPermissionSet(IPermissionSet value, SelviTia.Support.SetOptions options);

        void SetRole(IRole value, SelviTia.Support.SetOptions options);

        void SetUser(IUser value, SelviTia.Support.SetOptions options);
    }
}
