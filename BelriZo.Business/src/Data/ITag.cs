using System;
using Pleasant.Templating;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a Tag object.
    /// </summary>
    public interface ITag
    : IModellerRecordBase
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
        /// Gets or sets the name of the tag.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Gets the tagged credential objects.
        /// </summary>
        IObservableList<ICredentialObject> CredentialObjects { get; }
    }
}
