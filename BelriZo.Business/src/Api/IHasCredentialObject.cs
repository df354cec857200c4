/*
 * Exposes a foreign id together with its credential object id.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business.Api
{
    public interface IHasCredentialObject
    {
        Guid ForeignId { get; }
        Guid CredentialObjectId { get; }
    }
}
