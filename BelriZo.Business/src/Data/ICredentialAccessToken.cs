/*
 * Access token record pairing a token string with one credential and a list of users; the
 * credential can be set directly or through SetCredential with SetOptions.
 */
using SelviTia.Support;
using SelviTia.Support.Wpf;
using System;

namespace BelriZo.Business.Data
{
    public interface ICredentialAccessToken : IModellerRecordBase
    {
        Guid Id { get; set; }
        DateTimeOffset? RecordCreatedAt { get; set; }
        DateTimeOffset? RecordModifiedAt { get; set; }
        int RecordVersion { get; set; }

        string Token { get; set; }

        IObservableList<IUser> Users { get; }

        ICredential Credential { get; set; }
        void SetCredential(ICredential value, SetOptions options);
    }
}
