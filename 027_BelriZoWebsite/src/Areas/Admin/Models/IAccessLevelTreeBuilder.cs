using System;
using System.Security.Principal;
using BelriZo.Business;
using BelriZo.Business.Data;
using Pleasant.Caching;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Security.Authorization;

namespace BelriZo.Website.Areas.Admin.Models
{
    public interface IAccessLevelTreeBuilder
    {
        VMAccessLevelTree BuildForUser(BelriZoDataContext dataContext, DataRepository repository, Guid userId);
        
        VMAccessLevelTree BuildForRole(BelriZoDataContext dataContext, DataRepository repository, Guid roleId);
    }
}
