/*
 * Marks requests as needing the identity migration to be finished while a user directory is
 * invalid. After start, RegisterIfNeeded returns early when every directory is valid. If no user
 * lacks a directory, it adds the library's IdentityV5MigrationFilter. Otherwise it adds this
 * filter to the global MVC filters. While registered, each action sets the "NeedsFinalization"
 * item in HttpContext.Items. When a request is referred from a URL containing "CompleteMigration"
 * and the directories are valid again, the filter removes itself from the global filters and does
 * not set the item.
 */
using System.Linq;
using System.Web.Mvc;
using BelriZo.Business.Data;
using MelveTec;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Migration;
using BeltaTor.Mvc;

namespace BelriZo.Web
{
    public class BelriZoIdentityV5MigrationFilter : IMvcFilter, IActionFilter
    {
        /// <summary>
        /// HttpContext.Items key that each filtered action sets to true.
        /// </summary>
        public const string Key = "NeedsFinalization";
        private readonly System.Lazy<FinalizeIdentityFromV4Migrator> _identityMigrator;
        private FinalizeIdentityFromV4Migrator IdentityMigrator => _identityMigrator.Value;

        /// <summary>
        /// The migrator is made on first use: it reads the identity configuration from the database, which the
        /// application activator that holds this filter starts.
        /// </summary>
        public BelriZoIdentityV5MigrationFilter( IIdentityConfigurationSource identityConfigurationSource,
                                                 IDirectoryConnectionFactory directoryConnectionFactory )
        {
            _identityMigrator = new System.Lazy<FinalizeIdentityFromV4Migrator>(
                () => new FinalizeIdentityFromV4Migrator( identityConfigurationSource, directoryConnectionFactory ) );
        }
        
        public bool AllowMultiple => false;

        /// <summary>
        /// A low order, so in MVC this runs ahead of filters with higher order values.
        /// </summary>
        public int Order => -99;

        public void OnActionExecuting( ActionExecutingContext filterContext )
        {
            var refUrl = filterContext.HttpContext.Request.UrlReferrer;
            // The `&&` chain only queries the migrator when the referrer matches, and the referrer
            // is null when the request has no Referer header.
            if ( refUrl != null && refUrl.PathAndQuery.Contains( "CompleteMigration" ) &&
                 !IdentityMigrator.HasInvalidUserDirectory() )
            {
                // Removing itself from the global filters ends the flagging for all later
                // requests, not just this one.
                GlobalFilters.Filters.Remove( this );
                return;
            }

            filterContext.HttpContext.Items[Key] = true;
        }

        public void OnActionExecuted( ActionExecutedContext filterContext )
        {
        }

        public void RegisterIfNeeded()
        {
            if ( !IdentityMigrator.HasInvalidUserDirectory() )
            {
                return;
            }

            bool hasUsersWithoutDirectory;
            // The query runs in its own DataScope, which is disposed before any filter is
            // registered.
            using ( var scope = new DataScope() )
            {
                hasUsersWithoutDirectory = scope.Repository.Linq<IUser>()
                                                .Any( m => m.Directory == null );
            }

            if (!hasUsersWithoutDirectory)
            {
                IdentityV5MigrationFilter.Add();
            }
            else
            {
                GlobalFilters.Filters.Add(this);
            }            
        }
    }
}
