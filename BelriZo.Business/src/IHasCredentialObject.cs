/*
 * Exposes a foreign id together with a credential object id.
 */
using System;

namespace BelriZo.Business
{
    public interface IHasCredentialObject
    {
        Guid ForeignId { get; }

        Guid CredentialObjectId { get; }
    }
}
