/*
 * Directory group with a name and unique id that can be copied onto an application role; groups
 * compare by unique id, ignoring case.
 */
using System;
using System.Collections.Generic;
using BeltaTor.Extensions;
using BeltaTor.Model;

namespace BeltaTor.DirectoryServices
{
	public class DirectoryGroup : DirectoryObject
	{
		public string Name { get; private set; }


		public DirectoryGroup(string uniqueDirectoryId, string name, string distinguishedName = null)
		{
			this.UniqueDirectoryId = uniqueDirectoryId;
			this.Name = name;
			this.DistinguishedName = distinguishedName;
		}
		
		/// <summary>
		/// Returns true when Name or UniqueDirectoryId differed and was overwritten, and false when
		/// the role already matched. DistinguishedName is not copied.
		/// </summary>
		public bool CopyToRole(IRole role)
		{
			bool result = false;

			if (role.Name != this.Name)
			{
				role.Name = this.Name;
				result = true;
			}
			if (role.UniqueDirectoryId != this.UniqueDirectoryId)
			{
				role.UniqueDirectoryId = this.UniqueDirectoryId;
				result = true;
			}
			return result;
		}

		public class UniqueDirectoryIdComparer : EqualityComparer<DirectoryGroup>
		{
			public override bool Equals(DirectoryGroup x, DirectoryGroup y)
			{
				return x.UniqueDirectoryId.Equals(y.UniqueDirectoryId, StringComparison.InvariantCultureIgnoreCase);
			}

			public override int GetHashCode(DirectoryGroup obj)
			{
				// Lowercasing before hashing keeps hashes equal for ids that Equals treats as
				// equal, such as "AB12" and "ab12".
				return obj.UniqueDirectoryId.ToLowerInvariant().GetHashCode();
			}
		}
	}
}
