/*
 * Default attribute names and object classes for OpenLDAP directories. Users are person entries
 * identified by entryUUID and uid, groups are groupOfNames entries named by cn, and passwords go
 * as plain text in userPassword.
 */
namespace BeltaTor.DirectoryServices.OpenLdap
{
    using BeltaTor.DirectoryServices.Ldap;

    public class OpenLdapSchema : LdapSchemaBase
    {
        public OpenLdapSchema()
        {
            this.UserObjectClass = "person";
            this.GroupObjectClass = "groupOfNames";
            this.GetNestedGroups = true;
            this.PasswordField = "userPassword";
            this.PasswordSendFormat = DirectoryPasswordFormat.PlainText;
            this.FieldMappings.UniqueDirectoryId = "entryUUID";
            this.FieldMappings.UserName = "uid";
            this.FieldMappings.DisplayName = "cn";
            this.FieldMappings.Email = "mail";
            this.FieldMappings.Phone = "telephoneNumber";
            this.FieldMappings.GroupName = "cn";
        }
    }
}
