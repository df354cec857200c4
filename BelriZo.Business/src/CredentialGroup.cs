using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;
using SelviTia.Support.Wpf;
using BelriZo.Business.AccessVerification;
using BelriZo.Business.Data;
using LinqKit;
using MelveTec;

namespace BelriZo.Business
{
    /// <summary>
    /// Represents one group of credentials
    /// </summary>
    public class CredentialGroup : CredentialObject
    {
		/// <summary>
		/// Id of the parent group.
		/// </summary>
		public Guid ParentId { get; set; }
		/// <summary>
		/// Id of the owner user.
		/// </summary>
		public Guid OwnerId { get; set; }
		/// <summary>
		/// Child groups
		/// </summary>
		public IList<CredentialGroup> Children { get; set; }
		/// <summary>
		/// Contained credentials
		/// </summary>
		public IList<Credential> Credentials { get; set; }

		/// <summary>
		/// The full path of this group
		/// </summary>
		public String FullPath { get; set; }

		/// <summary>
		/// Whether the credential has its permission inheritance blocked
		/// </summary>
		public bool PermissionInheritanceBlocked { get; set; }

		/// <summary>
		/// Initializes the lists
		/// </summary>
		public CredentialGroup()
		{
			// Both lists start empty so the Count checks in FromDataModel work when children or
			// credentials were not requested.
			Children = new List<CredentialGroup>();
			Credentials = new List<Credential>();
		}

		/// <summary>
		/// The root folder (the one folder without a parent), in the scope's repository.
		/// </summary>
		public static ICredentialGroup GetRootGroup()
		{
			using (var scope = new DataScope())
			{
				return scope.Repository.Linq<ICredentialGroup>().Single(g => g.Parent == null);
			}
		}

		/// <summary>
		/// True when the new parent is the folder itself or lies below it, so the move would make a cycle.
		/// </summary>
		public static bool MoveCreatesCircularReference(ICredentialGroup group, ICredentialGroup newParent)
		{
			for (var folder = newParent; folder != null; folder = folder.Parent)
			{
				if (folder.Id == group.Id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Converts a data model object to one that can be consumed by the view and server
		/// </summary>
		/// <param name="model">The model to convert</param>
		/// <param name="user">The user that is requesting the conversion. Some members, such as ViewCredential and ViewGroup, may not be set based on this parameter</param>
		/// <param name="flags">Which information should be loaded</param>
		/// <param name="recurseLevel">
		/// How many child folder levels to load before halting. 
		/// 0 for no recursion, 1 to find only direct children,
		/// or a negative value for full recursion.</param>
		/// <returns></returns>
		public static CredentialGroup FromDataModel(ICredentialGroup model, IUser user, RetrieveGroupFlags flags, int recurseLevel)
		{
			if (model == null)
			{
				return null;
			}
			// Permissions and comment prompts are resolved for this group and user before any
			// children are visited.
			IPermissionSet permissionSet = ((ICredentialObject)model).UserAccess(user);

			ICredObjAction promptSet = RequireCommentHelper.AllCommentRequirements(user, model.Id);

			CredentialGroup ret = CreateCredentialGroup(model, permissionSet, promptSet);

			if (flags.HasFlag(RetrieveGroupFlags.RetrieveCredentials))
			{
				IList<ICredential> creds;

				// With ViewEntryNames on the group every credential is shown; otherwise only
				// credentials where the user holds ViewEntryNames on that entry itself are kept.
				if (permissionSet.ViewEntryNames)
				{
					//no reason to filter
					creds = model.Credentials;
				}
				else
				{
					//only retrieve credentials the user has access to
					creds = model.Credentials.AsQueryable()
					.Where(AccessLevelExpressions.HasAccessLevelSpecificallyOnObject<ICredential>(user, p => p.ViewEntryNames)).ToList();
				}
				ret.Credentials = creds
				.Select(c => Credential.FromDataModel(c, user)).ToList();
			}

			if (flags.HasFlag(RetrieveGroupFlags.RetrieveChildren))
			{
				// recurseLevel counts down by one per level, so 0 stops, 2 loads children and
				// grandchildren, and a negative start never reaches 0 and recurses fully.
				if (recurseLevel != 0)
				{
					// A child is kept if it is visible, holds a visible entry, or leads to
					// something visible below it; the recursive call may still return null, which
					// is filtered out.
					ret.Children = model.Children
						.Where(cg => CredentialObjectExpressions.IsFolderVisible(user).Invoke(cg) || cg.Credentials.Any(c => CredentialObjectExpressions.IsCredentialVisible(user).Invoke(c)) || cg.UserCanSeeDescendantOfInvisibleGroup(user))
						.Select(cg => FromDataModel(cg, user, flags, recurseLevel - 1))
						.Where(cg => cg != null) //only return groups the user can see
						.ToList();
				}
				// An empty group the user cannot see is hidden, unless this is a limited-depth
				// load and deeper content is visible, so intermediate folders still show as a
				// path.
				if (ret.Children.Count == 0 && ret.Credentials.Count == 0 && !model.UserCanSeeCredObject(user))
				{
					// if this group doesn't have any children and they aren't supposed to see it, return a null (we don't know what group we were supposed to be loading, so we hide it)
					//unless the user can see the folders below this one (this allows nesting folder structures to be transparent to the user - for example, if an admin only gives a user access to the most nested folders,
					//we still allow the user to see the folders that lead to that one)
					if (recurseLevel < 0 || !model.UserCanSeeDescendantOfInvisibleGroup(user))
					{
						return null;
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Helper method for converting core members from the data model to a CredentialGroup
		/// </summary>
		/// <param name="model"></param>
		/// <param name="permissionSet"></param>
		/// <param name="promptSet"></param>
		/// <returns></returns>
		private static CredentialGroup CreateCredentialGroup(ICredentialGroup model, IPermissionSet permissionSet, ICredObjAction promptSet)
		{
			// Unlike Credential, group contents are copied without checking ViewEntryContents;
			// only the Has... and AskForComment... flags depend on the user.
			var ret = new CredentialGroup()
			{
				Id = model.Id,
				Name = model.Name,
				Notes = model.Notes,
				Created = model.Created,
				Modified = model.Modified,
				Expires = model.Expires,

				CustomApplicationFields = 
					model.CustomFields
						.Where(cf => cf.FieldType == CustomFieldType.CustomApplicationField)
						.Select(CustomField.FromDataModel)
						.ToList(),
				CustomUserFields = 
					model.CustomFields
						.Where(cf => cf.FieldType == CustomFieldType.CustomUserField)
						.Select(CustomField.FromDataModel)
						.ToList(),
				Tags = model.Tags.Select(Tag.FromDataModel).ToList(),
				FileAttachments = model.FileAttachments.Select(FileAttachment.FromDataModel).ToList(),
				ParentId = model.Parent != null ? model.Parent.Id : Guid.Empty,
				OwnerId = model.Owner != null ? model.Owner.Id : Guid.Empty,
				ProxyPlaceholderUsername = model.ProxyPlaceholderUsername,
				ProxyPlaceholderPassword = model.ProxyPlaceholderPassword,
				PermissionInheritanceBlocked = model.PermissionInheritanceBlocked,
				FullPath = model.FullPath,
				HasAddEntriesAccess = permissionSet.AddEntries,
				HasAddFoldersAccess = permissionSet.AddFolders,
				HasDeleteEntriesAccess = permissionSet.DeleteEntries,
				HasDeleteFoldersAccess = permissionSet.DeleteFolders,
				HasModifyEntriesAccess = permissionSet.ModifyEntries,
				HasModifyProxySettingsAccess = permissionSet.ModifyProxySettings,
				HasModifyFolderNamesAccess = permissionSet.ModifyFolderNames,
				HasModifyNotificationSettingsAccess = permissionSet.ModifyNotificationSettings,
				HasModifyCommentSettingsAccess = permissionSet.ModifyCommentSettings,
				HasModifyPasswordAutoChangeSettingsAccess = permissionSet.ModifyPasswordAutoChangeSettings,
				HasMoveEntriesAccess = permissionSet.MoveEntries,
				HasMoveFoldersAccess = permissionSet.MoveFolders,
				HasViewEntryPasswordAccess = permissionSet.ViewEntryPassword,
				HasViewEntryContentsAccess = permissionSet.ViewEntryContents,
				HasViewEntryNamesAccess = permissionSet.ViewEntryNames,
				HasViewFoldersAccess = permissionSet.ViewFolders,
				HasViewEntryHistoryAccess = permissionSet.ViewEntryHistory,
				HasViewSecurityAccess = permissionSet.ViewSecurity,
				HasViewOfflineAccess = permissionSet.ViewOffline,
				HasUseViaProxyAccess = permissionSet.UseViaProxy,
				HasViewRecordedSessionsAccess = permissionSet.ViewRecordedSessions,
				HasAnyGrantPermission = permissionSet.HasAnyGrantPermission(),
				HasSetBlockInheritanceAccess = permissionSet.SetBlockInheritance,
				AskForCommentOnSecurityDialog = promptSet.GrantPermissions,
				AskForCommentOnNotificationsDialog = promptSet.ModifyNotificationSettings,
				AskForCommentOnProxyDialog = promptSet.ModifyProxySettings,
				AskForCommentOnReqCommDialog = promptSet.ModifyCommentSettings,
				AskForCommentOnPasswordAutoChangeDialog = promptSet.ModifyPasswordAutoChangeSettings,
				AskForCommentOnViewOffline = promptSet.ViewOffline,
				AskForCommentOnMoveEntries = promptSet.MoveEntries,
				AskForCommentOnMoveFolders = promptSet.MoveFolders,
				AskForCommentOnModifyFolders = promptSet.ModifyFolderNames
			};
			return ret;
		}
		/// <summary>
		/// Copies the values of properties on this class onto a data model object.
		/// </summary>
		/// <param name="scope">The DataScope to load related objects with.</param>
		/// <param name="model">The data model object to copy to</param>
		/// <param name="modifyCustomApplicationFields">Whether CustomApplicationFields will be modified by this call</param>
		/// <param name="updateAll">Whether to not cut anything out</param>
		/// <param name="updateProxy">Whether the proxy settings should be updated</param>
		internal void CopyToDataModel(MelveTec.DataScope scope, ICredentialGroup model, bool modifyCustomApplicationFields, bool updateAll, bool updateProxy = false)
		{

			//setting to Guid.Empty indicates the access checker will not load the group
			if (this.ParentId != Guid.Empty)
			{
				// Single is used, so a non-empty ParentId that matches no group fails here instead
				// of leaving a null parent.
				model.Parent = scope.Repository.Single<ICredentialGroup>(this.ParentId);
			}
			if(this.OwnerId != Guid.Empty)
			{
				// An empty OwnerId leaves the current owner untouched rather than clearing it.
				model.Owner = scope.Repository.Single<IUser>(this.OwnerId);
			}
			base.CopyToDataModel(scope, model, modifyCustomApplicationFields, updateAll, updateProxy);
		}
	}
}
