/*
 * MVC filter that flags requests as needing completion of the identity migration from V4, by
 * setting HttpContext.Items[Key]. When a request arrives from the CompleteMigration page and the
 * migrator finds no invalid user directory, the filter removes itself from the global filters.
 * After that it no longer flags requests.
 */
using Pleasant.Extensions;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Migration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace BelriZo.Website.Filters
{
    public class BelriZoIdentityV5MigrationFilter : BeltaTor.Mvc.IdentityV5MigrationFilter
    {
        public const string Key = "NeedsFinalization";

        /// <summary>
        /// Created once per filter instance and reused for every request the filter checks.
        /// </summary>
        private FinalizeIdentityFromV4Migrator _identityMigrator;
        public BelriZoIdentityV5MigrationFilter(IIdentityConfigurationSource identityConfigurationSource,
            IDirectoryConnectionFactory directoryConnectionFactory) : base()
        {
            _identityMigrator = new FinalizeIdentityFromV4Migrator(
                identityConfigurationSource, directoryConnectionFactory);
        }

        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            var referrer = HttpContext.Current.Request.UrlReferrer;
            if (referrer != null)
            {
                // Both conditions are needed. The referrer shows the user came from the completion
                // page, and HasInvalidUserDirectory returning false shows no invalid user
                // directory remains.
                if (referrer.PathAndQuery.Contains("CompleteMigration") && _identityMigrator.HasInvalidUserDirectory() == false)
                {
                    // we only want this to trigger the very first time that the migration page is hit
                    // after a migration has been done

                    GlobalFilters.Filters.Remove(this);
                    // The request that triggers the removal is not flagged.
                    return;
                }
            }
            HttpContext.Current.Items[Key] = true;
        }
    }
}
