/*
 * Supplies localized validation messages for directory connection settings, schema field mappings
 * and imported user and group records. Each property reads its text from the resource class every
 * time it is read. Because every property is virtual, a subclass can replace individual texts.
 */
using Pleasant.DependencyInjection;
using BeltaTor.Localization;

namespace BeltaTor.Messages
{
    /// <summary>
    /// The attribute registers the class with the injection container, with a cardinality of
    /// exactly one.
    /// </summary>
    [Injectable(InjectableCardinality.ExactlyOne)]
    public class DirectoryManager
    {
        public virtual string DirectoryNameRequired => BeltaTor_Resources.DirectoryNameRequired;
        public virtual string DirectoryNameDuplicate => BeltaTor_Resources.DirectoryNameDuplicate;

        public virtual string DirectoryAliasRequired => BeltaTor_Resources.DirectoryAliasRequired;
        public virtual string DirectoryAliasFormat => BeltaTor_Resources.DirectoryAliasFormat;
        public virtual string DirectoryAliasDuplicate => BeltaTor_Resources.DirectoryAliasDuplicate;

        public virtual string DirectoryHostRequired => BeltaTor_Resources.DirectoryHostRequired;
        public virtual string DirectoryPortInvalid => BeltaTor_Resources.DirectoryPortInvalid;
        public virtual string DirectoryPasswordAnonymous => BeltaTor_Resources.DirectoryPasswordAnonymous;

        public virtual string AutoImportRequiresCredentials => BeltaTor_Resources.AutoImportRequiresCredentials;

        public virtual string SchemaUserNameRequired => BeltaTor_Resources.SchemaUserNameRequired;
        public virtual string SchemaGroupNameRequired => BeltaTor_Resources.SchemaGroupNameRequired;
        public virtual string UniqueDirectoryIdRequired => BeltaTor_Resources.UniqueDirectoryIdRequired;
        public virtual string SchemaPasswordFieldRequired => BeltaTor_Resources.SchemaPasswordFieldRequired;

        /// <summary>
        /// UserNameRequired and UserNameDuplicate read the same resource entries as
        /// UserNameValidation.Required and Duplicate.
        /// </summary>
        public virtual string UserNameRequired => BeltaTor_Resources.UserNameRequired;

        public virtual string UserNameDuplicate => BeltaTor_Resources.UserNameDuplicate;
        public virtual string UniqueDirectoryIdDuplicate => BeltaTor_Resources.UniqueDirectoryIdDuplicate;
        public virtual string GroupNameDuplicate => BeltaTor_Resources.GroupNameDuplicate;

        /// <summary>
        /// The resource key here is ConnectionTypeRequired, without the Directory prefix that the
        /// property name carries.
        /// </summary>
        public virtual string DirectoryConnectionTypeRequired => BeltaTor_Resources.ConnectionTypeRequired;
        public virtual string DirectoryUsernameRequired => BeltaTor_Resources.DirectoryUsernameRequired;
        public virtual string DirectoryPasswordRequired => BeltaTor_Resources.DirectoryPasswordRequired;

        public virtual string AuthTypeNegotiateWhenAllowDefault => BeltaTor_Resources.AuthTypeNegotiateWhenAllowDefault;
    }
}
