/*
 * Declares the contracts for the user model: users, roles, assigned permissions and permissions,
 * plus an OAuth2 session in a nested namespace. Users, roles and assigned permissions share an
 * identity, a record state and a version through IModellerRecordBase, which also raises property
 * change notifications. Roles link to users, to parent and child roles and to permissions through
 * observable lists. Users answer permission and password questions through methods.
 */
namespace Pleasant.Users
{
    public partial interface IAssignedPermission : Pleasant.Users.IModellerRecordBase
    {
        /// <summary>
        /// Id, RecordState and RecordVersion repeat the members of IModellerRecordBase with the
        /// same signatures, so one public property in an implementing class satisfies both
        /// declarations.
        /// </summary>
        System.Guid Id
        {
            get;
            set;
        }
        
        MelveTec.RecordState RecordState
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
        /// Identifier is a plain string, the same type as IPermission.Identifier, so an assignment
        /// records a permission by key rather than holding an IPermission.
        /// </summary>
        string Identifier
        {
            get;
            set;
        }
        
        /// <summary>
        /// Role points back to a role, whose AssignedPermissions list is the collection typed for
        /// these assignments.
        /// </summary>
        Pleasant.Users.IRole Role
        {
            get;
            set;
        }
    }
    
    public partial interface IModellerRecordBase : MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged
    {
        System.Guid Id
        {
            get;
            set;
        }
        
        MelveTec.RecordState RecordState
        {
            get;
            set;
        }
        
        int RecordVersion
        {
            get;
            set;
        }
    }
    
    public partial interface IPermission
    {
        /// <summary>
        /// IPermission has only getters and does not extend IModellerRecordBase, so permissions
        /// carry no Id, record state or version here.
        /// </summary>
        string Name
        {
            get;
        }
        
        string Description
        {
            get;
        }
        
        /// <summary>
        /// Category is an array, so one permission can sit under several category strings.
        /// </summary>
        string[] Category
        {
            get;
        }
        
        string Identifier
        {
            get;
        }
    }
    
    public partial interface IRole : Pleasant.Users.IModellerRecordBase
    {
        System.Guid Id
        {
            get;
            set;
        }
        
        MelveTec.RecordState RecordState
        {
            get;
            set;
        }
        
        int RecordVersion
        {
            get;
            set;
        }
        
        string Name
        {
            get;
            set;
        }
        
        /// <summary>
        /// These lists are get-only, so callers change a role's links by editing the list, not by
        /// replacing it.
        /// </summary>
        SelviTia.Support.Wpf.IObservableList<Pleasant.Users.IAssignedPermission> AssignedPermissions
        {
            get;
        }
        
        /// <summary>
        /// ParentRoles and ChildRoles let roles form a hierarchy that can be walked in both
        /// directions.
        /// </summary>
        SelviTia.Support.Wpf.IObservableList<Pleasant.Users.IRole> ParentRoles
        {
            get;
        }
        
        SelviTia.Support.Wpf.IObservableList<Pleasant.Users.IRole> ChildRoles
        {
            get;
        }
        
        SelviTia.Support.Wpf.IObservableList<Pleasant.Users.IUser> Users
        {
            get;
        }
        
        SelviTia.Support.Wpf.IObservableList<Pleasant.Users.IPermission> Permissions
        {
            get;
        }
    }
    
    public partial interface IUser : Pleasant.Users.IModellerRecordBase
    {
        System.Guid Id
        {
            get;
            set;
        }
        
        MelveTec.RecordState RecordState
        {
            get;
            set;
        }
        
        int RecordVersion
        {
            get;
            set;
        }
        
        string FullName
        {
            get;
            set;
        }
        
        string Password
        {
            get;
            set;
        }
        
        string Username
        {
            get;
            set;
        }
        
        /// <summary>
        /// DirectRoles is the editable observable list, while Roles is only enumerable, so the
        /// roles a user holds in total need not match those assigned directly.
        /// </summary>
        SelviTia.Support.Wpf.IObservableList<Pleasant.Users.IRole> DirectRoles
        {
            get;
        }
        
        System.Collections.Generic.IEnumerable<Pleasant.Users.IRole> Roles
        {
            get;
        }
        
        /// <summary>
        /// Two overloads check a permission, either by object or by its string identifier.
        /// </summary>
        bool HasPermission(Pleasant.Users.IPermission permission);
        
        bool HasPermission(string permissionIdentifier);
        
        /// <summary>
        /// SetPassword and CheckPassword take the plain password as a string; the Password property
        /// holds whatever the implementation stores.
        /// </summary>
        void SetPassword(string password);
        
        bool CheckPassword(string password);
    }
}
namespace Pleasant.Users.OAuth2
{
    public partial interface IOAuth2Session
    {
        string AuthToken
        {
            get;
            set;
        }
    }
}
