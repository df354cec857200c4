using System;
using System.Collections.Generic;
using BeltaTor.Model;
using Pleasant.Templating;
using SelviTia.Support.Wpf;
using SelviTia.Support;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a Role.
    /// </summary>
    public interface IRole
    : BeltaTor.Model.IRole, ICredentialHolder, IModellerRecordBase, IAuditNamed
    {
        /// <summary>
        /// Gets or sets the unique identifier of the object.
        /// </summary>
        new Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the creation date of the record.
        /// </summary>
        DateTimeOffset? RecordCreatedAt { get; set; }
        /// <summary>
        /// Gets or sets the last modified date of the record.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of this record.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the name of the role.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets the collection of config rules associated with this role.
        /// </summary>
        IObservableList<IConfigRule> ConfigRules { get; }
        /// <summary>
        /// Gets or sets the role's permission data.
        /// </summary>
        string PermissionData { get; set; }
        /// <summary>
        /// Gets or sets the policy priority of the role.
        /// </summary>
        int PolicyPriority { get; set; }
        /// <summary>
        /// Gets or sets the identifier of the role within its user directory.
        /// </summary>
        string UniqueDirectoryId { get; set; }
        /// <summary>
        /// Gets the collection of access rows associated with this role.
        /// </summary>
        IObservableList<IAccessRow> AccessRows { get; }
        /// <summary>
        /// Gets or sets the user directory associated with this role.
        /// </summary>
        IUserDirectory Directory { get; set; }
        /// <summary>
        /// Sets the user directory associated with this with options.
        /// </summary>
        void SetDirectory(IUserDirectory value, SetOptions options);
        /// <summary>
        /// Gets or sets the user policy associated with this role.
        /// </summary>
        IUserPolicy Policy { get; set; }
        /// <summary>
        /// Sets the user policy associated with this with options.
        /// </summary>
        void SetPolicy(IUserPolicy value, SetOptions options);
        /// <summary>
        /// Gets the observable list of roles that are parents to this role.
        /// </summary>
        IObservableList<IRole> ParentRoles { get; }
        /// <summary>
        /// Gets the observable list of notifications that users in this role have subscribed to.
        /// </summary>
        IObservableList<INotification> SubscribedNotifications { get; }
        /// <summary>
        /// Gets the observable list of notifications a member of this role has triggered.
        /// </summary>
        IObservableList<INotification> TriggeredNotifications { get; }
        /// <summary>
        /// Gets the observable list of required comment rules that a member of this role has triggered.
        /// </summary>
        IObservableList<IRequireComment> TriggeredRequireComments { get; }
        /// <summary>
        /// Gets the observable list of roles that are children of this role.
        /// </summary>
        IObservableList<IRole> ChildRoles { get; }
        /// <summary>
        /// Gets the observable list of users that are associated with this role.
        /// </summary>
        IObservableList<IUser> DirectUsers { get; }
        /// <summary>
        /// Gets all credentials visible to this role.
        /// </summary>
        List<ICredential> Credentials { get; }
        /// <summary>
        /// Gets all credential groups visible to this role.
        /// </summary>
        List<ICredentialGroup> CredentialGroups { get; }
        /// <summary>
        /// Gets the count of visible credentials to this role.
        /// </summary>
        int VisibleCredentialsCount { get; }
        /// <summary>
        /// Gets the count of visible credential groups to this role.
        /// </summary>
        int VisibleCredentialGroupsCount { get; }
        /// <summary>
        /// Returns a view of the role as a business object.
        /// </summary>
        IRole ToBusinessLayerObject();
    }
}
