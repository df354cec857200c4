using System;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a proxyData control.
    /// </summary>
    public interface IProxyData : IModellerRecordBase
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
        /// Gets or sets the domain that uses the proxy data.
        /// </summary>
        string Domain { get; set; }
        /// <summary>
        /// Gets or sets the post data that indicates a javascript post with a given username.
        /// </summary>
        string PostData { get; set; }
        /// <summary>
        /// Gets or sets the flag indicating the post data is invalid.
        /// </summary>
        bool PostDataInvalid { get; set; }
        /// <summary>
        /// Gets or sets the user being used to log in via the proxy.
        /// </summary>
        IUser User { get; set; }
        /// <summary>
        /// Sets the user being used to log in via the proxy with options.
        /// </summary>
        void SetUser(IUser value, SetOptions options);
    }
}
