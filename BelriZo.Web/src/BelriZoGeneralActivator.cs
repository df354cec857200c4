/*
 * Prepares licensing and API authentication as an MVC module activator. Before start it copies
 * legacy license files into the data folder, initializes PasswordServerActivation from the
 * activation manager and logs the registration state. BelriZoApplicationActivator reads the values
 * that this step sets. After start it adds a Web API filter that authenticates requests through
 * the "ApplicationBasicOAuth" authentication type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using BelriZo.Business.Data;
using Pleasant.Activation;
using Pleasant.Activation.Mvc;
using Pleasant.Logging;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.Activation;

namespace BelriZo.Web
{
    public class BelriZoGeneralActivator : IMvcModuleActivator
    {
        // ReSharper disable once NotNullMemberIsNotInitialized
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();
        private ActivationManagerMvc ActivationManager { get; }
        private ILicenseMigrator LicenseMigrator { get; }

        public BelriZoGeneralActivator( ActivationManagerMvc activationManager,
                                        ILicenseMigrator licenseMigrator )
        {
            ActivationManager = activationManager;
            LicenseMigrator = licenseMigrator;
        }

        public IEnumerable<Type> Dependencies => new[] { typeof( PleasantWebMvcActivator ) };

        public void PreApplicationStart()
        {
            // Runs before activation is initialized, so any license files it copies are already in
            // the data folder.
            LicenseMigrator.MigrateLicenseFiles();

            PasswordServerActivation.Initialize( ActivationManager );
            LogRegistrationInfo();
        }

        public void PostApplicationStart()
        {
            // HostAuthenticationFilter is global for Web API and authenticates each request with
            // the OWIN middleware that is registered under this authentication type name.
            GlobalConfiguration.Configuration.Filters.Add( new HostAuthenticationFilter( "ApplicationBasicOAuth" ) );
        }

        public void ApplicationShutdown()
        {
        }

        private void LogRegistrationInfo()
        {
            Log.Info( "Registration information retrieved." );
            // Registration state is logged at Info, but the edition name is only logged at Debug.
            Log.Info( PasswordServerActivation.IsRegistered ? "Product is registered." : "Product is not registered." );
            if ( !string.IsNullOrEmpty( PasswordServerActivation.Edition ) )
            {
                Log.DebugFormat( "Registration confirmed as {0}", PasswordServerActivation.Edition );
            }
            // Features are listed only for a valid activation with a non-empty feature list.
            if ( ActivationManager.Status == ActivationStatus.Valid )
            {
                var features = PasswordServerActivation.GetFeatureList();
                if ( features.Any() )
                {
                    // A header line is put in front of the features. For example, ["A","B"] is
                    // logged as three lines: "Features:", "A", "B".
                    features =
                        new List<string> {
                            "Features:"
                        }.Concat( features )
                        .ToList();
                    Log.Info( string.Join( Environment.NewLine, features ) );
                }
            }
        }
    }
}
