using System;
using System.ComponentModel;
using MelveTec.Auditing;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines an interface that can be used by objects to find out when they were created,
    /// when they were last modified, and to see how many times they have been modified.
    /// </summary>
    public interface IRevisionHistory 
    : INotifyPropertyChanged, IRevisionEntity
    {
        /// <summary>
        /// Gets or sets the date and time this revision was created or saved.
        /// </summary>
        DateTime RevisionDate { get; set; }
        /// <summary>
        /// Gets or sets the revision number.
        /// </summary>
        long RevisionNumber { get; set; }
        /// <summary>
        /// Gets or sets the username of the person who saved this revision.
        /// </summary>
        string Username { get; set; }
        /// <summary>
        /// Gets or sets the user that created the revision.
        /// </summary>
        IUser User { get; set; }
        /// <summary>
        /// Sets the user that created the revision with options.
        /// </summary>
        void SetUser(IUser value, SelviTia.Support.SetOptions options);
    }
}
