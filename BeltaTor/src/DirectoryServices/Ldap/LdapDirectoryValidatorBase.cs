/*
 * Validates a user directory's settings for LDAP-style connections and returns messages keyed by
 * the field at fault. Validate chains five checks (name, alias, connection, credentials and
 * schema) into one sequence, and each check is a virtual hook a subclass can replace. The schema
 * check deserializes the stored schema with the injected serializer and hands validation to the
 * schema's own rules. Uniqueness of name and alias is checked against stored directories, ignoring
 * the directory's own record.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Pleasant.Extensions;
using BeltaTor.Messages;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices.Ldap
{
	public abstract class LdapDirectoryValidatorBase : IDirectoryValidator
	{
		public abstract string Identifier { get; }
		protected readonly IDirectorySchemaSerializer directorySchemaSerializer;

		protected LdapDirectoryValidatorBase(IDirectorySchemaSerializer directorySchemaSerializer)
		{
			this.directorySchemaSerializer = directorySchemaSerializer;
		}

		public virtual bool ValidateUniqueDirectoryId(string uniqueDirectoryId)
		{
			return !string.IsNullOrEmpty(uniqueDirectoryId);
		}

		/// <summary>
		/// Concat is lazy, so the checks and their lookups run only when the result is enumerated,
		/// and run again on each enumeration.
		/// </summary>
		public IEnumerable<IdentityValidationMessage> Validate<TDirectory, TUser>(TDirectory directory, DirectoryManager messages) where TDirectory : class, IUserDirectory where TUser : class, IUser
		{
			return this.ValidateDirectoryName<TDirectory, TUser>(directory, messages)
				.Concat(ValidateDirectoryAlias<TDirectory, TUser>(directory, messages))
				.Concat(ValidateDirectoryConnectionInfo<TDirectory, TUser>(directory, messages))
				.Concat(ValidateDirectoryCredentials<TDirectory, TUser>(directory, messages))
				.Concat(ValidateDirectorySchema<TDirectory, TUser>(directory, messages));
		}

		protected virtual IEnumerable<IdentityValidationMessage> ValidateDirectoryName<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
			where TDirectory : class, IUserDirectory
			where TUser : class, IUser
		{
			// A blank name returns at once; only a non-blank name is looked up for duplicates, so
			// this check yields at most one message.
			if (string.IsNullOrWhiteSpace(directory.Name)) return new IdentityValidationMessage("Name", messages.DirectoryNameRequired).ToEnumerable();

			var existing = UserDirectory.FindByName(directory.Name);
			// A matching Id means the record found is this directory itself, for example when an
			// existing directory is saved again under its unchanged name.
			if (existing != null && existing.Id != directory.Id)
				return new IdentityValidationMessage("Name", messages.DirectoryNameDuplicate).ToEnumerable();

			return Enumerable.Empty<IdentityValidationMessage>();
		}

		protected virtual IEnumerable<IdentityValidationMessage> ValidateDirectoryAlias<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
			where TDirectory : class, IUserDirectory
			where TUser : class, IUser
		{
			if (string.IsNullOrWhiteSpace(directory.Alias)) return new IdentityValidationMessage("Alias", messages.DirectoryAliasRequired).ToEnumerable();
			// Only ASCII letters, digits, underscore, hyphen, plus and dot are allowed: "corp.ad"
			// passes, while "corp ad" fails on the space.
			if (!Regex.IsMatch(directory.Alias, "^[A-Za-z0-9_\\-\\+\\.]+$")) return new IdentityValidationMessage("Alias", messages.DirectoryAliasFormat).ToEnumerable();

			var existing = UserDirectory.FindByAlias(directory.Alias);
			if (existing != null && existing.Id != directory.Id)
				return new IdentityValidationMessage("Alias", messages.DirectoryAliasDuplicate).ToEnumerable();

			return Enumerable.Empty<IdentityValidationMessage>();
		}

		protected virtual IEnumerable<IdentityValidationMessage> ValidateDirectoryConnectionInfo<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
			where TDirectory : class, IUserDirectory
			where TUser : class, IUser
		{
			var result = new List<IdentityValidationMessage>();
			if (string.IsNullOrWhiteSpace(directory.Host)) result.Add(new IdentityValidationMessage("Host", messages.DirectoryHostRequired));
			// The port must fall between 0 and 65535; values such as -1 or 65536 are reported.
			if (directory.Port < 0 || directory.Port > ushort.MaxValue) result.Add(new IdentityValidationMessage("Port", messages.DirectoryPortInvalid));
			return result;
		}

		/// <summary>
		/// Generic LDAP rule: username and password are both required, and each one missing adds
		/// its own message. The username check uses IsNullOrEmpty, so a whitespace-only username
		/// passes, while a whitespace-only password is reported.
		/// </summary>
		protected virtual IEnumerable<IdentityValidationMessage> ValidateDirectoryCredentials<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
			where TDirectory : class, IUserDirectory
			where TUser : class, IUser
		{
			var result = new List<IdentityValidationMessage>();
			if (string.IsNullOrEmpty(directory.Username)) result.Add(new IdentityValidationMessage("Username", messages.DirectoryUsernameRequired));
			if (string.IsNullOrWhiteSpace(directory.PlainTextPassword)) result.Add(new IdentityValidationMessage("Password", messages.DirectoryPasswordRequired));
			return result;
		}

		protected virtual IEnumerable<IdentityValidationMessage> ValidateDirectorySchema<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
			where TDirectory : class, IUserDirectory
			where TUser : class, IUser
		{
			// With JsonDirectorySchemaSerializer, a blank stored schema yields a new default
			// schema, and that schema's own rules then run.
			var schema = this.directorySchemaSerializer.DeserializeFrom(directory);
			return schema.Validate<TDirectory, TUser>(directory, messages);
		}
	}
}
