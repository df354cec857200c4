/*
 * Validates Active Directory settings using the generic LDAP rules, with two changes. Unique ids
 * must parse as GUIDs. The credential rules are replaced: default credentials need Negotiate auth,
 * a username is required only when default credentials are off, and a password given without a
 * username is flagged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BeltaTor.DirectoryServices.Ldap;
using BeltaTor.Messages;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices.ActiveDirectory
{
	[SuppressMessage("ReSharper", "ClassWithVirtualMembersNeverInherited.Global")]
	public class ActiveDirectoryValidator : LdapDirectoryValidatorBase
	{
		public ActiveDirectoryValidator(IDirectorySchemaSerializer directorySchemaSerializer)
			: base(directorySchemaSerializer)
		{
		}

		public override string Identifier
		{
			get { return "ActiveDirectory"; }
		}

		public override bool ValidateUniqueDirectoryId(string uniqueDirectoryId)
		{
			Guid guid;
			return Guid.TryParse(uniqueDirectoryId, out guid);
		}

		protected override IEnumerable<IdentityValidationMessage> ValidateDirectoryCredentials<TDirectory, TUser>(TDirectory directory, DirectoryManager messages)
		{
			var result = new List<IdentityValidationMessage>();

			// Example: AllowDefaultCredentials set to true with Basic auth yields an AuthType
			// message.
			if (directory.AllowDefaultCredentials && directory.AuthType != DirectoryAuthType.Negotiate)
				result.Add(new IdentityValidationMessage("AuthType", messages.AuthTypeNegotiateWhenAllowDefault));

			// Unlike the base rule, a missing password is never reported here.
			if (!directory.AllowDefaultCredentials && string.IsNullOrEmpty(directory.Username))
				result.Add(new IdentityValidationMessage("Username", messages.DirectoryUsernameRequired));

			// report a validation message if the user entered a password but not a username
			if (string.IsNullOrWhiteSpace(directory.Username) && !string.IsNullOrWhiteSpace(directory.PlainTextPassword))
				result.Add(new IdentityValidationMessage("Password", messages.DirectoryPasswordAnonymous));

			return result;
		}
	}
}
