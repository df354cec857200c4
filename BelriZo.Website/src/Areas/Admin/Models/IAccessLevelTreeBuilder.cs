/*
 * Declares a builder of the access-level tree view model for one user or one role, identified by
 * Guid, using a data context and repository the caller passes in.
 */
using System;
using System.Security.Principal;
using BelriZo.Business;
using BelriZo.Business.Data;
using MelveTec;
using Pleasant.Extensions;

namespace BelriZo.Website.Areas.Admin.Models
{
    public interface IAccessLevelTreeBuilder
    {
        VMAccessLevelTree BuildForUser(BelriZoDataContext dataContext, DataRepository repository, Guid userId);
        
        VMAccessLevelTree BuildForRole(BelriZoDataContext dataContext, DataRepository repository, Guid roleId);
    }
}
