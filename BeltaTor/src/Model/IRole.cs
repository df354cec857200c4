/*
 * A role: its name, permissions, policy with priority, source directory, parent and child roles,
 * and direct users. Permissions are stored in one string, PermissionData, and read and changed
 * through the permission methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Pleasant.Authorization;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BeltaTor.Model
{
    public interface IRole : IModellerRecordBase, MelveTec.IModellerRecordBase, INotifyPropertyChanged
    {
        /// <summary>
        /// The new keyword hides the base interface members of the same name.
        /// </summary>
        new Guid Id { get; set; }
        new DateTimeOffset? RecordCreatedAt { get; set; }
        new DateTimeOffset? RecordModifiedAt { get; set; }
        new int RecordVersion { get; set; }
        string Name { get; set; }
        /// <summary>
        /// Holds the permissions as one string; the Add, Remove and Has methods work on it by
        /// Permission or identifier.
        /// </summary>
        string PermissionData { get; set; }
        int PolicyPriority { get; set; }
        /// <summary>
        /// Set for roles that come from a directory, together with Directory.
        /// </summary>
        string UniqueDirectoryId { get; set; }
        IUserDirectory Directory { get; set; }
        IUserPolicy Policy { get; set; }
        /// <summary>
        /// Observable lists that report changes; they are read-only properties, so callers change
        /// the lists' contents instead of replacing them.
        /// </summary>
        IObservableList<IRole> ParentRoles { get; }
        IObservableList<IRole> ChildRoles { get; }
        IObservableList<IUser> DirectUsers { get; }

        /// <summary>
        /// Setter with SetOptions, as another way to set Directory beside the plain property.
        /// </summary>
        void SetDirectory(IUserDirectory value, SetOptions options);
        void SetPolicy(IUserPolicy value, SetOptions options);
        string DirectoryQualifiedName();
        IEnumerable<Permission> GetDirectPermissions();
        void ClearPermissions();
        void AddPermission(Permission permission);
        void AddPermission(string permissionIdentifier);
        void RemovePermission(Permission permission);
        void RemovePermission(string permissionIdentifier);
        bool HasPermission(Permission permission);
        bool IsDisconnected();
    }
}
