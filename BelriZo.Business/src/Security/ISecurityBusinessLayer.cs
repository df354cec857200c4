/*
 * Declares an access rule kind, user or role, and the security layer. The layer reads, creates and
 * deletes access rows, blocks inheritance of permissions or reverses a block, removes expired rows
 * and answers several permission questions.
 */
using System.Collections.Generic;
using BelriZo.Business.Data;
using BeltaTor.Model;
using System;
using SelviTia.Support;

namespace BelriZo.Business.Security
{
	public enum AccessRuleType
	{
		/// <summary>
		/// The explicit values 0 and 1 keep stored numbers stable if members are reordered.
		/// </summary>
		User = 0,
		Role = 1
	}

	public interface ISecurityBusinessLayer
	{
		IEnumerable<PermissionSetAccessRule> ReadAccessRowsByPermissionSEt(BelriZoDataContext dataContext, Guid permissionSetId);
		IList<CredentialObjectAccessRule> ReadAccessRowsByCredentialObject(BelriZoDataContext dataContext, Guid credentialObjectId);
		Guid CreateAccessRow(BelriZoDataContext dataContext, AccessRow sourceAccessRow, string usageComment = null);
		void DeleteAccessRow(BelriZoDataContext dataContext, Guid accessRowId, string usageComment = null);
		/// <summary>
		/// Every option after the id has a default: reverse and addCurrentPermissions are false and
		/// usageComment is null. CanBlockPermissionInheritance, BlockPermissionInheritanceAllowed
		/// and CanReverseBlockInheritance are separate checks on a credential object id.
		/// </summary>
		void BlockPermissionInheritance(BelriZoDataContext dataContext, Guid credentialObjectId, bool reverse = false, bool addCurrentPermissions = false, string usageComment = null);
		void CheckAndDeleteExpiredAccessRows(BelriZoDataContext dataContext);
		IList<PermissionSet> ReadGrantablePermissionSets(BelriZoDataContext dataContext, Guid credentialObjectId);
		bool CanBlockPermissionInheritance(BelriZoDataContext dataContext, Guid credentialObjectId);
		bool BlockPermissionInheritanceAllowed(BelriZoDataContext dc, Guid id);
		bool CanReverseBlockInheritance(BelriZoDataContext dataContext, Guid credentialObjectId);
		bool OfflineAccessAllowed();
	}
}
