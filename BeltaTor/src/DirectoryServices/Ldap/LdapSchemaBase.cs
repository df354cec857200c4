/*
 * LDAP schema settings: a base DN, a relative DN, an object class and extra filters for both users
 * and groups, plus password handling and nested-group lookup. Validate requires the user name,
 * group name and unique id mappings, checks each additional user field against the user type, and
 * requires a password field when the directory allows password changes.
 */
using System.Collections.Generic;
using System.Reflection;
using BeltaTor.Localization;
using BeltaTor.Messages;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices.Ldap
{
	public abstract class LdapSchemaBase : DirectorySchema
	{

		protected LdapSchemaBase()
		{
			// Both filter dictionaries are created here and have private setters, so they are
			// never null; LdapQuery copies them into its own filters.
			this.UserFilter = new Dictionary<string, string>();
			this.GroupFilter = new Dictionary<string, string>();
		}

		public string BaseDN { get; set; }

		public string UserRDN { get; set; }
		public string UserObjectClass { get; set; }
		public IDictionary<string, string> UserFilter { get; private set; }

		public string GroupRDN { get; set; }
		public string GroupObjectClass { get; set; }
		public IDictionary<string, string> GroupFilter { get; private set; }

		public override IEnumerable<IdentityValidationMessage> Validate<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
		{
			var result = new List<IdentityValidationMessage>();

			if (string.IsNullOrWhiteSpace(this.FieldMappings.UserName)) result.Add(new IdentityValidationMessage("Schema.FieldMappings.UserName", messages.SchemaUserNameRequired));

			if (string.IsNullOrWhiteSpace(this.FieldMappings.GroupName)) result.Add(new IdentityValidationMessage("Schema.FieldMappings.GroupName", messages.SchemaGroupNameRequired));

			if (string.IsNullOrWhiteSpace(this.FieldMappings.UniqueDirectoryId)) result.Add(new IdentityValidationMessage("Schema.FieldMappings.UniqueDirectoryId", messages.UniqueDirectoryIdRequired));

			foreach (var customField in this.FieldMappings.AdditionalUserFields)
			{
				// Each additional field must name a public string property on TUser; for example,
				// the key "Department" needs a string Department property.
				if (typeof(TUser).GetProperty(customField.Key, typeof(string)) == null)
					result.Add(new IdentityValidationMessage("Schema.FieldMappings.AdditionalUserFields", string.Format(BeltaTor_Resources.UserFieldInvalid, customField.Key)));
				// The field must also not already be a property of IUser. A key that is missing
				// from TUser but present on IUser yields both messages.
				if (typeof(IUser).GetProperty(customField.Key, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance) != null)
					result.Add(new IdentityValidationMessage("Schema.FieldMappings.AdditionalUserFields", string.Format(BeltaTor_Resources.UserFieldRemapFailed, customField.Key)));
			}

			if (directory.AllowPasswordChanges && string.IsNullOrWhiteSpace(this.PasswordField))
				result.Add(new IdentityValidationMessage("Schema.PasswordField", messages.SchemaPasswordFieldRequired));

			return result;
		}

		public string PasswordField { get; set; }
		public DirectoryPasswordFormat PasswordSendFormat { get; set; }

		public bool GetNestedGroups { get; set; }
	}
}
