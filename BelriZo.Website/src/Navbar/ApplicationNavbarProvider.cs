/*
 * Builds the site's navigation menu by editing the "Primary" and "Right" groups of a
 * NavbarFactory. When activation has not expired, Build fills "Primary" with Home, users and
 * roles, settings, access levels, logging, reports, download, proxy, advanced and license entries.
 * When it has expired, "Primary" gets a single license link into the WebClient area. Highlight
 * classes such as "navAttention" are worked out while the menu is built, from global settings, the
 * security layer, a registration layer and PasswordServerActivation state. The public constants
 * give fixed ids to the backup, restore, advanced dropdown and right-hand toggle items, so code
 * outside this class can refer to them.
 */
using BelriZo.Business;
using BelriZo.Business.Security;
using BeltaTor;
using Pleasant.Web.Mvc.Navbar;
using System;
using System.Collections.Generic;
using Pleasant.Web.Mvc.Navbar.Fluent;
using BelriZo.Business.Data;
using BelriZo.Localization;
using Pleasant.Authorization;

namespace BelriZo.Website.Navbar
{
    /// <summary>
    /// Navbar provider registered through INavbarProvider; each Build call reads current license,
    /// activation and settings state, so the resulting menu reflects the state at that moment.
    /// </summary>
    public class ApplicationNavbarProvider : INavbarProvider
    {
        /// <summary>
        /// Ids given to the Database Backups and Restore Database links in the Advanced &gt; Backup
        /// group.
        /// </summary>
        public const string DbBackupId = "advanced_managedb_backup";
        public const string DbRestoreId = "advanced_managedb_restore";
        /// <summary>
        /// Id placed on the whole Advanced dropdown group, not on any one link in it.
        /// </summary>
        public const string AdvancedDropdownId = "pleasant_belrizo_advanced";
        /// <summary>
        /// Id of the only link added to the "Right" group; it is added in both the expired and
        /// unexpired cases.
        /// </summary>
        public const string ResetToggleId = "pleasant_belrizo_resetserver_toggle";
        /// <summary>
        /// CSS class added with WithClass to a subset of links: roles, private folders, access
        /// levels, most reports, session recording, SSO settings, the anonymous proxy link, client
        /// configuration and password profiles. It groups those links under one class name.
        /// </summary>
        public const string ResetServerToggleable = "pleasant_belrizo_resetserver_toggleable";

        readonly IIdentityConfigurationSource _identityConfigurationSource;
        readonly IGlobalSettings _globalSettings;
        readonly ISecurityBusinessLayer _securityBusinessLayer;
        /// <summary>
        /// Used only to compute the license highlight style near the end of Build.
        /// </summary>
        readonly RegistrationBusinessLayer _regBl;

        public ApplicationNavbarProvider( IIdentityConfigurationSource identityConfigurationSource, IGlobalSettings settings, ISecurityBusinessLayer securityBusinessLayer )
        {
            _identityConfigurationSource = identityConfigurationSource;
            _globalSettings = settings;
            _securityBusinessLayer = securityBusinessLayer;
            // Unlike the other three dependencies, this one is not passed in but created here,
            // once per provider instance.
            _regBl = new RegistrationBusinessLayer();
        }

        /// <summary>
        /// Names PrimaryNavbarProvider as a dependency. Build only calls EditGroup on "Primary" and
        /// "Right" and never creates those groups itself.
        /// </summary>
        public IEnumerable<Type> Dependencies
        {
            get { yield return typeof(PrimaryNavbarProvider); }
        }

        public void Build( NavbarFactory navbar )
        {
            // Runs before any menu item is added, on every Build call.
            _identityConfigurationSource.Build();
            navbar.EditGroup( "Primary", menu =>
            {
                // Everything up to the matching else is skipped once activation has expired; only
                // the license link at the bottom and the "Right" toggle remain.
                if( !PasswordServerActivation.IsExpired )
                {
                    menu.AddActionLink( BelriZo_Website_Resources.Home, "Index", "Home" ).WithId( "pleasant_belrizo_home" );

                    menu.AddGroup( BelriZo_Website_Resources.UsersAndRoles ).Children( u =>
                    {
                        u.AddGroup( BelriZo_Website_Resources.Manage ).Children( g =>
                        {
                            g.AddActionLink( BelriZo_Website_Resources.ManageUsers, "Index", "Users" ).InArea( "Users" ).WithId( "beltator_users" );
                            g.AddActionLink( BelriZo_Website_Resources.ManageRoles, "Index", "Roles" ).InArea( "Users" ).WithId( "beltator_roles" ).WithClass(ResetServerToggleable);
                            g.AddActionLink( BelriZo_Website_Resources.ManagePolicies, "Index", "Policies" ).InArea( "Users" ).WithId( "beltator_policies" );
                            g.AddActionLink( BelriZo_Website_Resources.PrivateFolders, "Index", "PrivateFolder" ).InArea( "Admin" ).WithId( "pleasant_belrizo_privatefolder" ).WithClass( ResetServerToggleable);
                        } );
                        u.AddGroup( BelriZo_Website_Resources.ManageDirectories ).Children( g =>
                        {
                            // Carries the "enterprise" class on the link itself, with no
                            // ResetServerToggleable class.
                            g.AddActionLink( BelriZo_Website_Resources.ActiveDirectoryLDAP, "Index", "Directories" ).InArea( "Users" ).WithId( "beltator_directoryies" ).WithClass( "enterprise" );
                        } );
                        u.AddGroup( BelriZo_Website_Resources.ManageLoginResets ).Children( g =>
                        {
                            // This link has no id, unlike its sibling.
                            g.AddActionLink( BelriZo_Website_Resources.Challenges, "Index", "Challenge" ).InArea( "Admin" );
                            // This link reuses the id beltator_users already given to
                            // Manage Users.
                            g.AddActionLink( BelriZo_Website_Resources.ManageResetUsers, "Manage", "ResetUser" ).WithId( "beltator_users" ).WithClass( "enterprisePlus" );
                        } );
                    } );

                    menu.AddGroup( BelriZo_Website_Resources.Settings ).Children( g =>
                    {
                        g.AddActionLink( BelriZo_Website_Resources.SettingsGeneral, "Index", "Settings" ).InArea( "Admin" ).WithId( "pleasant_belrizo_settings" );
                        g.AddActionLink( BelriZo_Website_Resources.SettingsEmail, "Email", "Settings" ).InArea( "Admin" ).WithId( "pleasant_belrizo_settings_email" );
                        // Sets its class through WithAttribute("class", ...), where other links
                        // use WithClass.
                        g.AddActionLink( BelriZo_Website_Resources.SettingsAppearance, "Appearance", "Settings" ).InArea( "Admin" ).WithId( "pleasant_belrizo_settings_appearance" ).WithAttribute( "class", "enterprisePlus" );
                    } );

                    // Example: if offline access is allowed and AckOfflineAccess is false, the
                    // style is "navAttention". Once the setting has been acknowledged, the result
                    // is "enterprise" and, because && short-circuits, OfflineAccessAllowed is not
                    // called.
                    string accessLevelsStyle = (!_globalSettings.AckOfflineAccess && _securityBusinessLayer.OfflineAccessAllowed()) ? "navAttention" : "enterprise";
                    // Gets both the computed class attribute and the ResetServerToggleable class.
                    menu.AddActionLink(
                        BelriZo_Website_Resources.AccessLevels,
                        "Index",
                        "AccessLevelList" )
                        .InArea( "Admin" )
                        .WithAttribute( "class", accessLevelsStyle )
                        .WithId( "pleasant_belrizo_accesslevels" )
                        .WithClass( ResetServerToggleable );

                    // The wrapper puts the same "enterprise2" class on the group node that each of
                    // its three links also carries.
                    menu.AddGroup( BelriZo_Website_Resources.Logging ).Children( l =>
                    {
                        l.AddActionLink( BelriZo_Website_Resources.LoggedEvents, "Index", "Logging" ).InArea( "Admin" ).WithAttribute( "class", "enterprise2" ).WithId( "pleasant_belrizo_auditlogging" );
                        l.AddActionLink( BelriZo_Website_Resources.LoggingSettings, "Settings", "Logging" ).InArea( "Admin" ).WithAttribute( "class", "enterprise2" ).WithId( "pleasant_belrizo_eventsettings" );
                        l.AddActionLink( BelriZo_Website_Resources.SysLogConfig, "SysLog", "Logging" ).InArea( "Admin" ).WithAttribute( "class", "enterprise2" ).WithId( "pleasant_belrizo_syslog" );
                    } ).AddWrapper( node => new AttributeNavbarGroupWrapper( node )
                        .WithAttribute( "class", "enterprise2" ) );

                    // Three nested subgroups. Every report link here carries ResetServerToggleable
                    // except the enrollment report.
                    menu.AddGroup( BelriZo_Website_Resources.Reports ).Children( r =>
                    {
                        r.AddGroup( BelriZo_Website_Resources.PasswordReports ).Children( c =>
                        {
                            c.AddActionLink( BelriZo_Website_Resources.PasswordExpiryReport, "Index", "PasswordExpiryReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportexpiry" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.PasswordStrengthReport, "Index", "PasswordStrengthReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportstrength" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.PasswordAgeReport, "Index", "PasswordAgeReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportpassage" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.CredentialAccessReport, "Index", "CredentialAccessHistoryReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportcredentialaccess" ).WithClass( ResetServerToggleable );
                        } );
                        r.AddGroup( BelriZo_Website_Resources.AccessReports ).Children( c =>
                        {
                            c.AddActionLink( BelriZo_Website_Resources.PasswordAccessReport, "Index", "PasswordAccessReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportpassaccess" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.AllAccessReport, "Index", "AllAccessReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportallaccess" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.UserAccessReport, "Index", "UserAccessReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportuseraccess" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.RoleAccessReport, "Index", "RoleAccessReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportroleaccess" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.AccessFrequencyReport, "Index", "AccessFrequencyReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportaccessfrequency" ).WithClass( ResetServerToggleable );
                        } );
                        r.AddGroup( BelriZo_Website_Resources.OtherReports ).Children( c =>
                        {
                            c.AddActionLink( BelriZo_Website_Resources.AllSettingsReport, "Index", "AllSettingsReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportall" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.LoadReport, "Index", "LoadReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportload" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.RoleReport, "Index", "RoleReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportrole" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.AttachmentReport, "Index", "AttachmentReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportattachment" ).WithClass( ResetServerToggleable );
                            c.AddActionLink( BelriZo_Website_Resources.EnrollmentReport, "Index", "EnrollmentReport" ).InArea( "Admin" ).WithId( "pleasant_belrizo_reportenrollment" );
                        } );
                    } );

                    // Added unconditionally, between Reports and the proxy entries.
                    menu.AddActionLink( BelriZo_Website_Resources.ClientDownload, "Index", "Download" ).WithId( "pleasant_belrizo_download" );
                    // With the Proxy feature, authenticated users see a proxy group with three
                    // links, and anonymous users see one proxy link instead. The two are exclusive
                    // through IfUserIsAuthenticated and IfUserIsAnonymous.
                    if( PasswordServerActivation.HasFeature( PasswordServerActivation.Proxy ) )
                    {
                        menu.AddGroup( BelriZo_Website_Resources.ProxyServer ).Children( u =>
                        {
                            u.AddActionLink( BelriZo_Website_Resources.SsoServerStatus, "Index", "Proxy" ).WithAttribute( "class", "proxy" ).WithId( "pleasant_belrizo_proxyserver" );
                            u.AddActionLink( BelriZo_Website_Resources.SsoSessionRecording, "Index", "RecordedSession" ).InArea( "Admin" ).WithAttribute( "class", "proxy" ).WithId( "pleasant_belrizo_proxyserver_settings" ).WithClass( ResetServerToggleable );
                            // This link reuses the id pleasant_belrizo_proxyserver already given
                            // to the status link above.
                            u.AddActionLink( BelriZo_Website_Resources.SettingsSSO, "SSO", "Settings" ).InArea( "Admin" ).WithAttribute( "class", "proxy" ).WithId( "pleasant_belrizo_proxyserver" ).WithClass( ResetServerToggleable );
                        } ).AddWrapper( node => new AttributeNavbarGroupWrapper( node )
                            .WithAttribute( "class", "proxy" ) )
                            .IfUserIsAuthenticated();
                        // Shares the id pleasant_belrizo_proxyserver with the status link inside
                        // the authenticated group.
                        menu.AddActionLink( BelriZo_Website_Resources.ProxyServer, "Index", "Proxy" ).WithAttribute( "class", "proxy" ).WithId( "pleasant_belrizo_proxyserver" ).WithClass( ResetServerToggleable ).IfUserIsAnonymous();
                    }
                    else
                    {
                        // Without the Proxy feature, a plain proxy link is shown to everyone, with
                        // no area, id or authentication condition.
                        menu.AddActionLink( BelriZo_Website_Resources.ProxyServer, "Index", "Proxy" ).WithAttribute( "class", "proxy" );
                    }

                    // Several links below are shown only when IfUserHasAnyPermissions passes for
                    // the permission instance created inline for that link.
                    menu.AddGroup( BelriZo_Website_Resources.Advanced ).Children( r =>
                        {
                            r.AddGroup( BelriZo_Website_Resources.Clients ).Children( g =>
                            {
                                g.AddActionLink( BelriZo_Website_Resources.ClientConfiguration, "Index", "ClientConfig" ).InArea( "Admin" ).WithAttribute( "class", "enterprise" ).WithId( "pleasant_belrizo_clientconfig" ).WithClass( ResetServerToggleable );
                            } );
                            r.AddGroup( BelriZo_Website_Resources.Triggers ).Children( g =>
                            {
                                // Id is set after the permission condition in the fluent chain,
                                // whereas other links set the id before WithClass.
                                g.AddActionLink( BelriZo_Website_Resources.NotificationTriggers, "Index", "NotificationTrigger" ).InArea( "Admin" ).WithAttribute( "class", "enterprise" ).IfUserHasAnyPermissions( new NotificationTriggerPermission() ).WithId( "pleasant_belrizo_notificationtrigger" );
                                g.AddActionLink( BelriZo_Website_Resources.CommentTriggers, "Index", "CommentTrigger" ).InArea( "Admin" ).WithAttribute( "class", "enterprisePlus" ).IfUserHasAnyPermissions( new CommentTriggerPermission() ).WithId( "pleasant_belrizo_commenttrigger" );
                            } );
                            r.AddGroup( BelriZo_Website_Resources.Email ).Children( g =>
                            {
                                // The only link in this group without an id.
                                g.AddActionLink( BelriZo_Website_Resources.ReportScheduling, "Index", "ReportScheduling" ).InArea( "Admin" ).WithAttribute( "class", "enterprise" ).IfUserHasAnyPermissions( new ReportSchedulePermission() );
                                g.AddActionLink( BelriZo_Website_Resources.EmailTemplates, "Index", "Template" ).InArea( "Admin" ).WithAttribute( "class", "enterprisePlus" ).IfUserHasAnyPermissions( new TemplatePermission() ).WithId( "pleasant_belrizo_template" );
                            } );
                            r.AddGroup( BelriZo_Website_Resources.Backup ).Children( g =>
                            {
                                // Backup and restore both check DatabaseBackupRestorePermission,
                                // so a user sees either both links or neither.
                                g.AddActionLink( BelriZo_Website_Resources.DatabaseBackups, "Backup", "ManageDb" ).InArea( "Admin" ).WithAttribute( "class", "enterprise" ).IfUserHasAnyPermissions( new DatabaseBackupRestorePermission() ).WithId( DbBackupId );
                                g.AddActionLink( BelriZo_Website_Resources.RestoreDatabase, "Restore", "ManageDb" ).InArea( "Admin" ).WithAttribute( "class", "enterprise" ).IfUserHasAnyPermissions( new DatabaseBackupRestorePermission() ).WithId( DbRestoreId );
                            } );
                            r.AddGroup( BelriZo_Website_Resources.Entries ).Children(g =>
                            {
                                g.AddActionLink( BelriZo_Website_Resources.PasswordProfiles, "Index", "PasswordProfile" ).InArea( "Admin" ).WithAttribute( "class", "enterprisePlus" ).WithId( "pleasant_belrizo_passprofile" ).WithClass( ResetServerToggleable );
                            } );
                        } ).WithId( AdvancedDropdownId );

                    // Empty string when all four checks pass, otherwise "navAttention". Example:
                    // license OK, registered and maintenance current, but ShowResetRenewalWarning
                    // returns true, which gives "navAttention". The checks run left to right and
                    // stop at the first failing one.
                    var licenseStyle = (_regBl.IsLicenseOk() && PasswordServerActivation.IsRegistered &&
                        !PasswordServerActivation.MaintenanceExpired && !_regBl.ShowResetRenewalWarning())
                        ? "" : "navAttention";

                    // False only for a registered multi-tenant demo, which gets no license entry
                    // at all. A non-demo install or an unregistered demo still gets one.
                    if( !PasswordServerActivation.IsMultiTenantDemo || !PasswordServerActivation.IsRegistered )
                    {
                        // A registered install gets a License group holding Status and Email
                        // Subscription. An unregistered one gets a single License link with the
                        // same id as the Status link.
                        if( PasswordServerActivation.IsRegistered )
                        {

                            // Computed only on the registered path; it is empty unless
                            // HighlightEmailMenu returns true.
                            string emailSettingsStyle = CheckEmailSettings.HighlightEmailMenu() ? "navAttention" : string.Empty;
                            menu.AddGroup( BelriZo_Website_Resources.License ).Children( g =>
                            {
                                g.AddActionLink( BelriZo_Website_Resources.Status, "Status", "License" ).InArea( "License" ).WithAttribute( "class", licenseStyle ).WithId( "pleasant_license_status" );
                                g.AddActionLink( BelriZo_Website_Resources.EmailSubscription, "Index", "EmailSettings" ).InArea( "Admin" ).WithAttribute( "class", emailSettingsStyle ).WithId( "pleasant_belrizo_emailsub" );
                            } ).AddWrapper( node => new AttributeNavbarGroupWrapper( node ).WithAttribute( "class", licenseStyle ) );
                        }
                        else
                            menu.AddActionLink( BelriZo_Website_Resources.License, "Status", "License" ).InArea( "License" ).WithAttribute( "class", licenseStyle ).WithId( "pleasant_license_status" );
                    }
                }
                else
                    menu.AddActionLink( BelriZo_Website_Resources.License, "Index", "Main" ).InArea( "WebClient" ).WithId( "pleasant_belrizo_home" );
            } );

            // Edited outside the expiry check, so the toggle link is present in every state.
            navbar.EditGroup( "Right", menu =>
            {
                // Points at Home/Index like the Home link; it is identified by ResetToggleId
                // rather than by its target.
                menu.AddActionLink( BelriZo_Website_Resources.PasswordServerNavbarToggleShow, "Index", "Home" ).WithId( ResetToggleId );
            } );
        }
    }
}
