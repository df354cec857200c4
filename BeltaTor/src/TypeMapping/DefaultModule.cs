/*
 * Registers the default implementations of the identity services in a TypeMappingCollection. Build
 * holds the normal mappings, and BuildDebug adds one more certificate callback provider mapping.
 * Level returns a new DefaultModuleLevel on every read. Several contracts get one registration for
 * each directory flavour: generic LDAP, OpenLDAP and Active Directory. These contracts are the
 * connection providers, the schema serializers and the validators.
 */
using Pleasant.Authorization;
using Pleasant.DependencyInjection;
using BeltaTor.DirectoryServices;
using BeltaTor.DirectoryServices.ActiveDirectory;
using BeltaTor.DirectoryServices.Ldap;
using BeltaTor.DirectoryServices.OpenLdap;
using BeltaTor.Model;
using BeltaTor.Security;
using BeltaTor.Validation;
using BeltaTor.TwoFactor;

namespace BeltaTor.TypeMapping {
    public class DefaultModule : ITypeMappingModule {
        #region ITypeMappingModule Members

        public TypeMappingModuleLevel Level {
            get { return new DefaultModuleLevel(); }
        }

        public void Build(TypeMappingCollection typeMappings) {
            typeMappings.Register<IIdentityConfigurationSource, DefaultIdentityConfigurationSource>();

            // Generic services are closed over the model interfaces, such as IUser and
            // IUserPolicy, rather than over the concrete entity classes.
            typeMappings.Register<IClaimsIdentityFactory, ClaimsIdentityFactory<IUser>>();
            
            typeMappings.Register<IPasswordValidation, PasswordValidation<IUser, IUserPolicy>>();
            typeMappings.Register<IEmailValidation, EmailValidation>();
            typeMappings.Register<IPhoneValidation, PhoneValidation>();
            typeMappings.Register<IUserNameValidation, UserNameValidation>();
            
            typeMappings.Register<ITwoFactorProviderList, TwoFactorProviderList<IUser, IUserPolicy>>();

            typeMappings.Register<IDirectoryConnectionFactory, DirectoryConnectionFactory>();
            typeMappings.Register<ILdapVerifyServerCertificateCallbackProvider, DefaultVerifyServerCertificateCallbackProvider>();
            // The same base type is registered three times, once for each directory flavour, so a
            // resolver may see all three.
            typeMappings.Register<DirectoryConnectionProvider, LdapDirectoryConnectionProvider>();
            typeMappings.Register<DirectoryConnectionProvider, OpenLdapConnectionProvider>();
            typeMappings.Register<DirectoryConnectionProvider, ActiveDirectoryConnectionProvider>();

            // Serializers are built by factory lambdas that ignore their argument. Each one pairs
            // a schema type with a fixed name: "DefaultLdap", "OpenLdap" or "ActiveDirectory".
            typeMappings.Register<IDirectorySchemaSerializer>(_ => new JsonDirectorySchemaSerializer<LdapSchema>("DefaultLdap"));
            typeMappings.Register<IDirectorySchemaSerializer>(_ => new JsonDirectorySchemaSerializer<OpenLdapSchema>("OpenLdap"));
            typeMappings.Register<IDirectorySchemaSerializer>(_ => new JsonDirectorySchemaSerializer<ActiveDirectorySchema>("ActiveDirectory"));
            
            typeMappings.Register<IDirectoryValidator, LdapDirectoryValidator>();
            typeMappings.Register<IDirectoryValidator, OpenLdapDirectoryValidator>();
            typeMappings.Register<IDirectoryValidator, ActiveDirectoryValidator>();
            
            typeMappings.Register<IUserManager, UserManager<IUser, IUserPolicy>>();
            // This mapping uses open generic Type objects, so IUserLocator<T> resolves to
            // UserLocator<T> for any T.
            typeMappings.Register(typeof(IUserLocator<>), typeof(UserLocator<>));
            typeMappings.Register<IDirectoryManager, DirectoryManager<IUserDirectory, IUser, IRole>>();
            typeMappings.Register<IRoleManager, RoleManager<IRole, IUser>>();
            typeMappings.Register<IPolicyManager, PolicyManager<IUserPolicy>>();
            // The sync service is also closed over the operation context interface from the
            // Context namespace.
            typeMappings.Register<IDirectorySync, DirectorySync<IUser, IRole, Context.IIdentityOperationContext>>();
            typeMappings.Register<IRoleLocator, RoleLocator>();
            typeMappings.Register<IRemoveRoleValidation, RemoveRoleValidation>();
            typeMappings.Register<IOrderedPermissionsProvider, OrderedPermissionsProvider>();

            // These message classes are registered as themselves, with no separate contract type.
            typeMappings.Register<Messages.UserNameValidation>();
            typeMappings.Register<Messages.EmailValidation>();
            typeMappings.Register<Messages.PasswordValidation>();
            typeMappings.Register<Messages.DirectoryManager>();
            
            // Three permissions are added under the shared Permission base type.
            typeMappings.Register<Permission, AdministerUsersPermission>();
            typeMappings.Register<Permission, AdministerUserPolicyPermission>();
            typeMappings.Register<Permission, AdministerUserDirectoryPermission >();

            typeMappings.Register<ILockoutNotificationService, LoggingLockoutNotificationService>();
        }

        public void BuildDebug(TypeMappingCollection typeMappings) {
            // Maps the certificate callback contract to
            // PermissiveVerifyServerCertificateCallbackProvider. Build maps the same contract to
            // DefaultVerifyServerCertificateCallbackProvider, and which one resolution returns
            // depends on how TypeMappingCollection handles repeated registrations.
            typeMappings.Register<ILdapVerifyServerCertificateCallbackProvider, PermissiveVerifyServerCertificateCallbackProvider>();
        }

        #endregion
    }
}
