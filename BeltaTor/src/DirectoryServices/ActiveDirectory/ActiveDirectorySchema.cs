/*
 * Default object classes, attribute names and password handling for Active Directory, serialized
 * into each new AD directory record by the provider.
 */
namespace BeltaTor.DirectoryServices.ActiveDirectory
{
    using BeltaTor.DirectoryServices.Ldap;

    public class ActiveDirectorySchema : LdapSchemaBase
    {
        public ActiveDirectorySchema()
        {
            this.UserObjectClass = "person";
            this.GroupObjectClass = "group";
            this.GetNestedGroups = true;
            this.PasswordField = "unicodePwd";
            this.PasswordSendFormat = DirectoryPasswordFormat.QuotedUnicode;
            this.FieldMappings.UniqueDirectoryId = "objectGUID";
            this.FieldMappings.UserName = "sAMAccountName";
            this.FieldMappings.DisplayName = "cn";
            this.FieldMappings.Email = "mail";
            this.FieldMappings.Phone = "telephoneNumber";

            this.FieldMappings.GroupName = "name";

            // The key is prefixed with "!" to negate the UserAccountControl matching-rule test
            // against the value 2.
            this.UserFilter.Add(
                string.Format("!{0}", "UserAccountControl:1.2.840.113556.1.4.803:"),
                "2");
        }
    }
}
