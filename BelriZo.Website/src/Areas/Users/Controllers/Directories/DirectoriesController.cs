/*
 * Exposes the library's directories controller under the Users area at the Directories prefix.
 * Access requires AdministerUserDirectoryPermission. All actions are inherited. The constructor
 * forwards its dependencies to the base and also keeps the connection factory in its own field.
 */
using System.Web.Mvc;
using Pleasant.Web.Mvc;
using BelriZo.Business;
using BelriZo.Localization;
using BelriZo.Website.Models;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Localization;
using BeltaTor.Mvc;
using Pleasant.Web.Mvc.Attributes;
using Kendo.Mvc.Extensions;
using BeltaTor.Mvc.Models;
using BeltaTor.TwoFactor;

namespace BelriZo.Website.Areas.Users.Controllers.Directories
{
    [RouteArea("Users")]
    [RoutePrefix("Directories")]
    [Permission(typeof(AdministerUserDirectoryPermission))]
    public class DirectoriesController : BeltaTor.Mvc.Controllers.DirectoriesController
    {
        private readonly IDirectoryConnectionFactory _directoryConnectionFactory;
        /// <summary>
        /// All five dependencies are passed to the base in the order they are received.
        /// </summary>
        public DirectoriesController(IIdentityConfigurationSource identityConfigSource, IIdentityMvcConfigurationSource mvcConfigSource, IDirectoryManager directoryManager, IDirectoryConnectionFactory directoryConnectionFactory, DirectoryImportViewModelFactory directoryImportViewModelFactory)
            : base(identityConfigSource, mvcConfigSource, directoryManager, directoryConnectionFactory, directoryImportViewModelFactory)
        {
            _directoryConnectionFactory = directoryConnectionFactory;
        }
    }
}
