/*
 * Declares the business layer's service mappings for the dependency-injection container. Build
 * registers interface-to-class pairs for the business layers and the identity managers, and routes
 * their domain events to handlers. It also registers the report layers, permissions, data-context
 * provider, processors, triggers, email template data and plugin configuration. BuildDebug adds
 * one further mapping for the plugin configuration, and Level names the module level this set
 * belongs to. The module holds no state, so every call writes the same mappings into the
 * collection passed in.
 */
using System.ComponentModel.DataAnnotations;
using Castle.Core;
using Pleasant.DependencyInjection;
using MelveTec;
using Pleasant.Events.Domain;

using BelriZo.Business.Data;
using BelriZo.Business.Reports.AccessReport;
using BelriZo.Business.BackupRestore;
using BelriZo.Business.Security;
using BelriZo.Business.Notifications;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Business.SelfServePasswordReset.Emails;
using BelriZo.Business.PasswordAutoChange;
using BelriZo.Business.PasswordProfile;
using BelriZo.Business.Reports.AccessFrequencyReport;
using BelriZo.Business.Reports.AttachmentReport;
using BelriZo.Business.Reports.PasswordReports;
using BelriZo.Business.Reports.PasswordStrengthReport;
using BelriZo.Business.Reports.LoadReport;
using BelriZo.Business.Reports.RoleReport;
using BelriZo.Business.Reports.AllAccessReport;
using BelriZo.Business.Reports.CredentialAccessReport;
using BelriZo.Business.Reports.EnrollmentReport;
using BelriZo.Business.Reports;
using BelriZo.Business.SessionRecording;
using BelriZo.Business.Policies;
using Pleasant.Activation;
using Pleasant.Activation.Events.Manager;
using Pleasant.Authorization;
using BeltaTor;
using BeltaTor.Events.User;
using BeltaTor.Events.Directory;
using BeltaTor.Events.Security;
using BeltaTor.Events.Role;
using BeltaTor.Events.SignIn;
using Pleasant.Services;
using BelriZo.Business.Activation;
using BelriZo.Licensing;
using Pleasant.Templating;
using BelriZo.Business.Templates;
using SettingsReportPermission = BelriZo.Business.Data.SettingsReportPermission;

namespace BelriZo.Business.TypeMapping
{
	public class BusinessModule : ITypeMappingModule
	{
		public void Build(TypeMappingCollection typeMappings)
		{
            // Each Register<TService, TImpl> call pairs a service type with the class the
            // container is to build for it; the business layers come first, one interface each.
            typeMappings.Register<IBelriZoBusinessLayer, BelriZoBusinessLayer>();
            typeMappings.Register<ISettingsBusinessLayer, SettingsBusinessLayer>();
            typeMappings.Register<IInternalOperationContextProvider, InternalOperationContextProvider>();
            typeMappings.Register<ISecurityBusinessLayer, SecurityBusinessLayer>();
            // Classes that ask the container for IGlobalSettings get GlobalSettings;
            // SettingsBusinessLayer creates its own instance, so changing this line does not
            // change what that class uses.
            typeMappings.Register<IGlobalSettings, GlobalSettings>();
            typeMappings.Register<IGrantAccessVerifier, GrantAccessVerifier>();
            typeMappings.Register<IProxyDataLayer, ProxyDataLayer>();
            typeMappings.Register<IAccessReportBusinessLayer, AccessReportBusinessLayer>();
            typeMappings.Register<ISessionRecordingBusinessLayer, SessionRecordingBusinessLayer>();
            typeMappings.Register<IDbBackupRestoreBusinessLayer, DbBackupRestoreBusinessLayer>();
            typeMappings.Register<ISelfServeResetBusinessLayer, SelfServeResetBusinessLayer>();
            typeMappings.Register<INotificationBusinessLayer, NotificationBusinessLayer>();
            typeMappings.Register<IAuditService, AuditService>();
			typeMappings.Register<IBelriZoNotificationService, BelriZoNotificationService>();
			typeMappings.Register<IPasswordResetEmailService, PasswordResetEmailService>();
			typeMappings.Register<IEnrollmentReminderEmailService, EnrollmentReminderEmailService>();
			typeMappings.Register<IBelriZoSmtpTestService, BelriZoSmtpTestService>();
            typeMappings.Register<IIdentityConfigurationSource, BelriZoIdentityConfigurationSource>();
			typeMappings.Register<IPasswordAutoChangeBusinessLayer, PasswordAutoChangeBusinessLayer>();
            typeMappings.Register<IPasswordProfileBusinessLayer, PasswordProfileBusinessLayer>();
            typeMappings.Register<IAttachmentReportBusinessLayer, AttachmentReportBusinessLayer>();
            typeMappings.Register<IPoliciesBusinessLayer, PoliciesBusinessLayer>();

			// Add User Manager and identity domain events
			typeMappings.Register<IUserManager, BelriZoUserManager>();
			// The user and directory managers, and further down the role manager, are bound to
			// BelriZo classes next to the domain events that are routed to auditing.
			typeMappings.Register<IDirectoryManager, BelriZoDirectoryManager>();

			// IdentityAuditingEventHandler is the handler for each user event in this list and for
			// the role and sign-in events below, so one class covers all of them; bringing another
			// identity event into auditing means adding a line here.
			typeMappings.Register<IDomainEventHandler<CreateUserEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<ImportUserEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<UpdateUserEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<UpdatePasswordEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<UpdatePasswordFailedEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<SetPasswordEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<SetPasswordFailedEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<PasswordResetEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<PasswordResetFailedEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<EnableUserEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<DisableUserEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<UserLockedOutEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<ResetLockoutEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<SetUserDirectRolesEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<DeleteUserEvent>, IdentityAuditingEventHandler>();

			typeMappings.Register<IRoleManager, BelriZoRoleManager>();
			// Deleting a role, saving one and setting its children each go to the same auditing
			// handler as the user events.
			typeMappings.Register<IDomainEventHandler<DeleteRoleEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<SaveRoleEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<SetRoleChildrenEvent>, IdentityAuditingEventHandler>();

			// Sign-in, sign-out and identity verification are audited by the same handler as well.
			typeMappings.Register<IDomainEventHandler<SignInEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<SignOutEvent>, IdentityAuditingEventHandler>();
			typeMappings.Register<IDomainEventHandler<IdentityVerifiedEvent>, IdentityAuditingEventHandler>();

			// ActivateEvent is the only domain event here that goes to a handler other than
			// IdentityAuditingEventHandler.
			typeMappings.Register<IDomainEventHandler<ActivateEvent>, ActivationEventHandler>();

            typeMappings.Register<IPasswordReportsBusinessLayer, PasswordReportsBusinessLayer>();
            // Whatever resolves IPasswordStrengthMeasurer gets ZxcvbnStrengthMeasurer, not
            // SimplePasswordStrengthMeasurer with its cut-off at eight characters.
            typeMappings.Register<IPasswordStrengthMeasurer, ZxcvbnStrengthMeasurer>();
            typeMappings.Register<IPasswordStrengthReportBusinessLayer, PasswordStrengthReportBusinessLayer>();
            typeMappings.Register<ILoadReportBusinessLayer,LoadReportBusinessLayer>();
            typeMappings.Register<IAccessFrequencyReportBusinessLayer, AccessFrequencyReportBusinessLayer>();
            typeMappings.Register<IRoleReportBusinessLayer, RoleReportBusinessLayer>();
            typeMappings.Register<IAllAccessReportBusinessLayer, AllAccessReportBusinessLayer>();
            typeMappings.Register<ICredentialAccessReportBusinessLayer, CredentialAccessReportBusinessLayer>();
            typeMappings.Register<IEnrollmentReportBusinessLayer, EnrollmentReportBusinessLayer>();
            typeMappings.Register<IReportEmailService, ReportEmailService>();

            //register all permissions
            typeMappings.Register<Permission, PasswordStrengthReportPermission>();
            // All these permission classes share the single service type Permission, so the
            // collection ends up with one mapping per class under it. A new permission needs its
            // own line here to be among them; GlobalSettingsPermission, which
            // SettingsBusinessLayer checks, is one of them.
            typeMappings.Register<Permission, LoadReportPermission>();
            typeMappings.Register<Permission, AccessFrequencyReportPermission>();
            typeMappings.Register<Permission, PasswordReportsPermission>();
            typeMappings.Register<Permission, AccessLevelsReportPermission>();
            typeMappings.Register<Permission, SettingsReportPermission>();
            typeMappings.Register<Permission, AllAccessReportPermission>();
            typeMappings.Register<Permission, CredentialAccessReportPermission>();
            typeMappings.Register<Permission, UserAccessHistoryReportPermission>();
            typeMappings.Register<Permission, RoleReportPermission>();
            typeMappings.Register<Permission, ViewRecordedSessionsPermission>();
	        typeMappings.Register<Permission, KeePassDownloadPermission>();
            typeMappings.Register<Permission, EditPasswordProfilesPermission>();
            typeMappings.Register<Permission, EditLogSettingsPermission>();
            typeMappings.Register<Permission, ViewLoggedEventsPermission>();
            typeMappings.Register<Permission, AccessLevelsPermission>();
            typeMappings.Register<Permission, NotificationTriggerPermission>();
            typeMappings.Register<Permission, CommentTriggerPermission>();
            typeMappings.Register<Permission, ClientConfigPermission>();
            typeMappings.Register<Permission, GlobalSettingsPermission>();
	        typeMappings.Register<Permission, ReportSchedulePermission>();
            typeMappings.Register<Permission, DatabaseBackupRestorePermission>();
            typeMappings.Register<Permission, AttachmentReportPermission>();
            typeMappings.Register<Permission, ChallengePoliciesPermission>();
            typeMappings.Register<Permission, EnrollmentReportPermission>();
            typeMappings.Register<Permission, TemplatePermission>();

            // AmbientBelriZoDataContextProvider is registered both as itself and under
            // IBelriZoDataContextProvider, so it can be resolved by either type.
            typeMappings.Register<AmbientBelriZoDataContextProvider>();
            typeMappings.Register<IBelriZoDataContextProvider, AmbientBelriZoDataContextProvider>();

            // The backup service is mapped to an interface, while the processors go through
            // RegisterProcessor and the triggers through RegisterTrigger, each named by its class
            // alone.
            typeMappings.Register<IDbBackupRestoreService, DbBackupRestoreService>();
            typeMappings.RegisterProcessor<DbBackupProcessor>();
            // TimedAccessProcessor is the operation-context copy of this processor (same name and work); this one is scheduled.
            typeMappings.RegisterProcessor<TimedAccessClass>();
            // Password expiry, automatic password change, report email and secure email template
            // processing are registered as processors in the same way as the backup one.
            typeMappings.RegisterProcessor<PasswordExpiryProcessor>();
            typeMappings.RegisterProcessor<PasswordAutoChangeProcessor>();
            typeMappings.RegisterProcessor<ReportEmailProcessor>();
            typeMappings.RegisterProcessor<Templates.SecureEmailTemplateProcesssor>();
            // Five triggers follow, each registered by class with no service type.
            typeMappings.RegisterTrigger<DbBackupProcesrTrigger>();
            typeMappings.RegisterTrigger<EmailProcessTrigger>();
			typeMappings.RegisterTrigger<PasswordExpiryEmailTrigger>();
            typeMappings.RegisterTrigger<ResetEmailProcessTrigger>();
            typeMappings.RegisterTrigger<EnrollmentEmailProcessTrigger>();

            // Like Permission, ITemplateData has several classes under one service type, five
            // here, each added by its own line.
            typeMappings.Register<ITemplateData, AutoReportMessageTemplateData>();
            typeMappings.Register<ITemplateData, EnrollmentReminderTemplateData>();
            typeMappings.Register<ITemplateData, NotificationMessageTemplateData>();
            typeMappings.Register<ITemplateData, PasswordExpiryTemplateData>();
            typeMappings.Register<ITemplateData, PasswordResetTemplateData>();

            // The email template layer is an ordinary single interface-to-class pair.
            typeMappings.Register<IEmailTemplateBusinessLayer,EmailTemplateBusinessLayer>();

            // This maps IPluginConfig to the production class; BuildDebug maps the same service
            // type to DevelopmentPluginConfig, so each method has its own mapping for it.
            typeMappings.Register<IPluginConfig,ProductionPluginConfig>();

            // The activation lease validator is the last mapping Build adds.
            typeMappings.Register<IActivationLeaseValidator, BelriZoActivationLeaseValidator>();
		}

		/// <summary>
		/// Adds only the development plugin configuration; every other service is left to Build.
		/// </summary>
		public void BuildDebug(TypeMappingCollection typeMappings)
		{
            typeMappings.Register<IPluginConfig, DevelopmentPluginConfig>();
		}

		/// <summary>
		/// Returns a new BusinessModuleLevel on each read, since the module keeps no field for it.
		/// </summary>
		public TypeMappingModuleLevel Level
		{
			get { return new BusinessModuleLevel(); }
		}
	}
}
