/*
 * Active Directory variant of LdapQuery that filters object types on objectCategory, and looks up
 * a unique id by pointing the search base at the object's GUID with base scope.
 */
using System;
using System.DirectoryServices.Protocols;
using BeltaTor.DirectoryServices.Ldap;

namespace BeltaTor.DirectoryServices.ActiveDirectory
{
	public class ActiveDirectoryQuery : LdapQuery
	{
		public ActiveDirectoryQuery() : base("objectCategory") { }

		public override void InitializeUniqueIdentifierQuery(LdapSchemaBase schema, string uniqueDirectoryId,
			Func<LdapSchemaBase, string> rdnSelector)
		{
			// Guid.Parse throws FormatException for an id that is not a GUID.
			var guid = Guid.Parse(uniqueDirectoryId);
			this.Base = $"<GUID={guid:D}>";
			this.AbsoluteBase = true;
			this.SearchScope = SearchScope.Base;
		}
	}
}
