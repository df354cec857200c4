/*
 * Sets up the identity MVC module at startup. The constructor builds the MVC identity
 * configuration once and flattens every permission list. PreApplicationStart uses these to seed
 * the default options, the admin user and role, and the user options. PostApplicationStart adds a
 * host authentication filter to Web API and checks the stored user directories. The Dependencies
 * property names the MelveTec activator, so this activator runs after it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Pleasant.Authorization;
using MelveTec;
using BeltaTor.Migration;
using BeltaTor.Model;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;
using BeltaTor.DirectoryServices;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// A facility for initializaing the model state via the activation interface
    /// </summary>
    public class BeltaTorMvcActivator : IMvcModuleActivator
    {
        private readonly IIdentityConfigurationSource identityConfigurationSource;

        private readonly IDirectoryConnectionFactory directoryConnectionFactory;

        protected IIdentityMvcConfiguration Configuration { get; private set; }

        protected IEnumerable<Permission> AllPermissions { get; private set; }

        public BeltaTorMvcActivator(IIdentityMvcConfigurationSource configurationSource, IEnumerable<IPermissionList> allPermissions, IIdentityConfigurationSource identityConfigurationSource, IDirectoryConnectionFactory directoryConnectionFactory)
        {
            // Only the configuration source and the permission lists are null-checked; the other
            // two dependencies are stored as given and are first used in
            // CheckUserDirectoriesValidForV5.
            if (configurationSource == null) throw new ArgumentNullException("configurationSource");
            if (allPermissions == null) throw new ArgumentNullException("allPermissions");
            Configuration = configurationSource.Build();
            // Flattens all permission lists into one list, materialized once at construction; for
            // example, lists of 3 and 2 permissions give 5 entries, and duplicates are kept.
            AllPermissions = allPermissions.SelectMany(x => x).ToList();
            this.identityConfigurationSource = identityConfigurationSource;
            this.directoryConnectionFactory = directoryConnectionFactory;
        }

        /// <summary>
        /// like the other identity activator these must be initialized after the database.
        /// </summary>
        public IEnumerable<Type> Dependencies
        {
            get { yield return typeof(MelveTecMvcActivator); }
        }

        public void PreApplicationStart()
        {
            var options = Configuration.InitialOptions;
            IdentityModel.InitializeDefaultOptions(options);
         
            // Stays null when no administration role is configured; otherwise it takes the
            // configured permissions, or every known permission when those are null.
            IEnumerable<Permission> adminRolePermissions=null;
            if(Configuration.CreateAdministrationRole)
                adminRolePermissions = Configuration.AdministrationRolePermissions ?? AllPermissions; 

            IdentityModel.InitializeAdminUserAndRole(adminRolePermissions);

            // When registration is not allowed, the UserOptions instance is saved with
            // ManualConfirmationRequired turned off, inside a transaction scope that is completed
            // before it is disposed.
            if (!Configuration.AllowRegistration)
            {
                using (var scope = new TransactionDataScope(RepoSource.Inherit<IUserOptions>()))
                {
                    var ur = UserOptions.GetInstance();
                    ur.ManualConfirmationRequired = false;
                    scope.Repository.SaveAndFlush(ur);
                    scope.Complete();
                }
            }
        }

        public void PostApplicationStart()
        {
            // Web API requests are authenticated through the "ApplicationBasicOAuth" host
            // authentication type.
            GlobalConfiguration.Configuration.Filters.Add(new HostAuthenticationFilter("ApplicationBasicOAuth"));
            CheckUserDirectoriesValidForV5();
        }

        private void CheckUserDirectoriesValidForV5()
        {
            // IdentityV5MigrationFilter.Add is called only when the migrator reports an invalid
            // user directory; otherwise nothing is registered.
            var checkForInvalid = new FinalizeIdentityFromV4Migrator(identityConfigurationSource, directoryConnectionFactory);
            if (checkForInvalid.HasInvalidUserDirectory())
                IdentityV5MigrationFilter.Add();
        }

        public void ApplicationShutdown()
        {
        }
    }
}
