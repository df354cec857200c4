using System;
using System.Linq;
using System.ComponentModel;
using SelviTia.Support;
using BeltaTor.Model;
using SelviTia.Support.Wpf;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a ResetUser object.
    /// </summary>
    public interface IResetUser
    : IModellerRecordBase, IFindableUser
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
        /// Gets or sets the version of this reset data object.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the Directory associated with this ResetUser.
        /// </summary>
        IUserDirectory Directory { get; set; }
        /// <summary>
        /// Sets the Directory associated with this ResetUser with options.
        /// </summary>
        void SetDirectory(IUserDirectory value, SetOptions options);
        /// <summary>
        /// Gets or sets the Display Name associated with this ResetUser's GUID.
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// Gets or sets the Email associated with this ResetUser.
        /// </summary>
        string Email { get; set; }
        /// <summary>
        /// Gets or sets the Phone number.
        /// </summary>
        string Phone { get; set; }
        /// <summary>
        /// Gets or sets the Info associated with this ResetUser.
        /// </summary>
        IUserInfo Info { get; set; }
        /// <summary>
        /// Gets or sets the UserName associated with this ResetUser.
        /// </summary>
        string UserName { get; set; }
        /// <summary>
        /// Gets the collection of ResetData associated with this ResetUser.
        /// </summary>
        IObservableList<IResetData> ResetDatas { get; }
        /// <summary>
        /// Returns directory-qualified user name.
        /// </summary>
        string DirectoryQualifiedName();
        /// <summary>
        /// Copies properties from ResetUser into User
        /// </summary>
        IUser CopyToUser();
        /// <summary>
        /// Sets the user email and email confirmation status.
        /// </summary>
        void SetEmail(string email, bool isConfirmed);
        /// <summary>
        /// Sets the user phone number and phone number confirmation status.
        /// </summary>
        void SetPhoneNumber(string phoneNumber, bool isConfirmed);
    }
}
