using System;
using BeltaTor.Model;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
    /// <summary>
    /// Defines the standard interface implemented by a proxy session record.
    /// </summary>
    public interface IProxySessionRecord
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
        /// Gets or sets the modified date of the record.
        /// </summary>
        DateTimeOffset? RecordModifiedAt { get; set; }
        /// <summary>
        /// Gets or sets the version of this saved value.
        /// </summary>
        int RecordVersion { get; set; }
        /// <summary>
        /// Gets or sets the name of the credential involved in the proxy session.
        /// </summary>
        string CredentialName { get; set; }
        /// <summary>
        /// Gets or sets the encryption key used to protect the keystroke data.
        /// </summary>
        byte[] Key { get; set; }
        /// <summary>
        /// Gets or sets the date that the proxy session was ended.
        /// </summary>
        DateTimeOffset? TimeEnded { get; set; }
        /// <summary>
        /// Gets or sets the date that the proxy session was started.
        /// </summary>
        DateTimeOffset? TimeStarted { get; set; }
        /// <summary>
        /// Gets or sets the type of the proxy session.
        /// </summary>
        ProxySessionType? Type { get; set; }
        /// <summary>
        /// Gets or sets the username used in the proxy session.
        /// </summary>
        string Username { get; set; }
        /// <summary>
        /// Gets or sets the proxy credential used in the proxy session.
        /// </summary>
        ICredential Credential { get; set; }
        /// <summary>
        /// Sets the proxy credential used in the proxy session with options.
        /// </summary>
        void SetCredential(ICredential value, SetOptions options);
        /// <summary>
        /// Gets or sets the proxy user used in the proxy session.
        /// </summary>
        IUser User { get; set; }
        /// <summary>
        /// Sets the proxy user used in the proxy session with options.
        /// </summary>
        void SetUser(IUser value, SetOptions options);
    }
}
