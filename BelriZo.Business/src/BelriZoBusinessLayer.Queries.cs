using System.Linq;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using MelveTec;

namespace BelriZo.Business
{
    public partial class BelriZoBusinessLayer
    {
        /// <summary>
        /// The folders and entries the current user may see (view folders, or view entry names), in the scope's
        /// repository.
        /// </summary>
        private IQueryable<ICredentialObject> GetCredentialObjects(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.Linq<ICredentialObject>()
                    .Where(AccessLevelExpressions.HasAccessLevel<ICredentialObject>(dataContext.CurrentUser, p => p.ViewFolders || p.ViewEntryNames));
            }
        }

        /// <summary>
        /// The folders and entries the current user may keep offline (view offline).
        /// </summary>
        private IQueryable<ICredentialObject> GetCredentialObjectsOffline(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.Linq<ICredentialObject>()
                    .Where(AccessLevelExpressions.HasAccessLevel<ICredentialObject>(dataContext.CurrentUser, p => p.ViewOffline));
            }
        }

        /// <summary>
        /// The entries the current user may see.
        /// </summary>
        private IQueryable<ICredential> GetCredentials(BelriZoDataContext dataContext)
        {
            using (var scope = new DataScope())
            {
                return scope.Repository.Linq<ICredential>().Where(CredentialObjectExpressions.IsCredentialVisible(dataContext.CurrentUser));
            }
        }
    }
}
