/*
 * Reduces a role to its id and the name returned by DirectoryQualifiedName.
 */
using System;
using BelriZo.Business.Data;
using BeltaTor.Model;
using IRole = BelriZo.Business.Data.IRole;

namespace BelriZo.Business {
	public class NotificationRole {
		public Guid Id { get; set; }
		public String Name { get; set; }

		public static NotificationRole FromDataModel(IRole role) {
			return new NotificationRole {
				Id = role.Id,
				Name = role.DirectoryQualifiedName()
			};
		}
	}
}
