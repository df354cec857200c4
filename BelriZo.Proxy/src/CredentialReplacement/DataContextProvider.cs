/*
 * Builds a data context for proxy activity by looking up a user by name inside a short-lived data
 * scope, then pairing that user's id and directory-qualified name with the caller's IP.
 */
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Proxy.CredentialReplacement
{
    public class DataContextProvider : IDataContextProvider
    {
        private readonly IBelriZoBusinessLayer _belriZoBusinessLayer;

        public DataContextProvider(IBelriZoBusinessLayer belriZoBusinessLayer)
        {
            _belriZoBusinessLayer = belriZoBusinessLayer;
        }

        public BelriZoDataContext GetDataContext(string username, string ip)
        {
            using (var scope = new DataScope())
            {
                var user = new BeltaTor.UserLocator<IUser>().FindByName(scope.Repository, username);

                // The context carries a fixed description and the Proxy session type, so activity
                // on this path is recorded as proxy activity.
                return new BelriZoDataContext(user.Id, ((BeltaTor.Model.IUser)user).DirectoryQualifiedName(), ip, "Proxy Server Context", AuditSessionType.Proxy);
            }
        }
    }
}
