using System;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a proxyPostUrl control.
    /// </summary>
    public interface IProxyPostUrl : IModellerRecordBase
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
        /// Gets or sets the version of this entry.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the URL to a login form that takes post data.
        /// </summary>
        string Url { get; set; }
        /// <summary>
        /// Gets or sets the credential to use with the post data.
        /// </summary>
        ICredential Credential { get; set; }
        /// <summary>
        /// Sets the credential to use with the post data with options.
        /// </summary>
        void SetCredential(ICredential value, SetOptions options);
    }
}
