using System;
using Pleasant.Templating;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a BelriZo Setting.
    /// </summary>
    public interface ISetting
    : IModellerRecordBase, IAuditNamed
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
        /// Gets or sets the version of this saved setting.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the key of the setting in the form, "Namespace.TypeName/PropertyOrFieldName".
        /// </summary>
        string Key { get; set; }
        /// <summary>
        /// Gets or sets the setting value stored as a string.
        /// </summary>
        string Value { get; set; }
    }
}
