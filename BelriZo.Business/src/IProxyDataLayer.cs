/*
 * Stores proxy post data under a returned Guid with an invalid flag, and offers calls to set the
 * current user and to invalidate the data.
 */
using System;
using BelriZo.Business.Data;

namespace BelriZo.Business
{
    public interface IProxyDataLayer
    {
        Guid CreateProxyData(string postData, bool invalid);

        /// <summary>
        /// Read proxy data
        /// </summary>
        /// <returns></returns>
        IProxyData ReadProxyDataUpdateIfInvalid(Guid proxyDataId, string postData);

        void UpdateCurrentUser(Guid proxyDataId, Guid currentUserId);

        void InvalidateProxyData(Guid proxyDataId);
    }
}
