using System;
using System.Collections.Generic;
using System.Linq;
using Pleasant.Extensions;
using SelviTia.Support.Wpf;
using BelriZo.Business.Data;


namespace BelriZo.Business
{
    /// <summary>
    /// Represents one credential entry.
    /// </summary>
    public class Credential : CredentialObject
    {
		/// <summary>
		/// The login username for the credential
		/// </summary>
		public string Username { get; set; }
        /// <summary>
        /// The distinguished name of an Active Directory account
        /// </summary>
        public string DirectoryDistinguishedName { get; set; }
		/// <summary>
		/// The login password for the credential
		/// </summary>
		public string Password { get; set; }
		/// <summary>
		/// The url that the credential is for
		/// </summary>
		public string Url { get; set; }
		/// <summary>
		/// The path to the credential
		/// </summary>
		public string Path { get; set; }
		/// <summary>
		/// The full path to the credential
		/// </summary>
		public string FullPath { get; set; }
		/// <summary>
		/// Id of the containing group
		/// </summary>
		public Guid CredentialGroupId { get; set; }

		/// <summary>
		/// Whether the credential has its permission inheritance blocked
		/// </summary>
		public bool PermissionInheritanceBlocked { get; set; }

		/// <summary>
		/// The list of post proxy urls this credential is valid for.
		/// </summary>
		public IList<PostProxyUrl> ProxyPostUrls { get; set; }

		/// <summary>
		/// The list of redirect proxy urls this credential is valid for.
		/// </summary>
		public IList<RedirectProxyUrl> ProxyRedirectUrls { get; set; }
		
		/// <summary>
		/// initializes the lists for proxy settings.
		/// </summary>
		public Credential()
		{
			// Both lists start empty so callers can enumerate or copy them even when the
			// conversion below skips them for a user without ViewEntryContents.
			this.ProxyPostUrls = new List<PostProxyUrl>();
			this.ProxyRedirectUrls = new List<RedirectProxyUrl>();
		}

		/// <summary>
		/// Converts a data model object to one for consumption by the view and the server.
		/// </summary>
		/// <param name="model"></param>
		/// <param name="user">The user that is requesting the conversion.
		/// Some members, such as the password, may not be set depending on the user's access rights.</param>
		/// <returns></returns>
		public static Credential FromDataModel(ICredential model, IUser user)
		{
			// A null model yields null rather than throwing, so callers mapping lookups that may
			// fail must expect null.
			if (model == null)
			{
				return null;
			}
			// Access is computed for this user on this object; every Has...Access flag and the
			// visibility of contents below follow from this set.
			IPermissionSet permissionSet = ((ICredentialObject)model).UserAccess(user);

			// Comment prompts are resolved per user and object, separately from the permissions,
			// so a user may hold a right and still be asked for a comment.
			ICredObjAction promptSet = RequireCommentHelper.AllCommentRequirements(user, model.Id);

			var ret = FromDataModelInternal(model, permissionSet, promptSet);

			return ret;
		}
		/// <summary>
		/// Restores a data model object from one for consumption by the view and the server.
		/// This function retains the current model's path
		/// </summary>
		/// <param name="modelToRestore">The model to restore</param>
		/// <param name="user">The user that is requesting the conversion.
		/// Some members, such as the password, may not be set depending on the user's access rights.</param>
		/// <param name="currentModel">The model to use for the current path</param>
		/// <returns></returns>
		public static Credential RestoreFromDataModel(ICredential modelToRestore, IUser user, ICredential currentModel)
		{
			// Restoring only makes sense for two versions of the same entry; a mismatched Id or
			// either model being null returns null instead of mixing data across entries.
			if (modelToRestore == null || currentModel == null || modelToRestore.Id != currentModel.Id)
				return null;

			// Permissions and prompts come from the current model, not the old revision, so a
			// restore is judged by today's access rights rather than the rights stored with the
			// revision.
			IPermissionSet permissionSet = ((ICredentialObject)currentModel).UserAccess(user);

			ICredObjAction promptSet = RequireCommentHelper.AllCommentRequirements(user, currentModel.Id);

			// Path is skipped because the old revision's location may no longer match; the
			// restored object keeps no path of its own.
			var ret = FromDataModelInternal(modelToRestore, permissionSet, promptSet, true);

			//we are restoring from an older (unencrypted) value so return the unencrypted password
			ret.Password = modelToRestore.PlainTextPassword;

			// The plain text password is set even when the user lacks ViewEntryPassword, since
			// this path does not consult that permission.
			return ret;
		}

		/// <summary>
		/// Converts a data model object to one for consumption by the view and the server.
		/// </summary>
		/// <param name="model"></param>
		/// <param name="permissionSet"></param>
		/// <param name="promptSet"></param>
		/// <param name="skipPath">skips loading the path on the object</param>
		/// <returns></returns>
		private static Credential FromDataModelInternal(ICredential model, IPermissionSet permissionSet, ICredObjAction promptSet, bool skipPath = false)
		{
			// Content fields start as empty strings rather than null, so a user without
			// ViewEntryContents sees blanks and the view needs no null checks.
			Credential ret = new Credential()
			{
				HasViewOfflineAccess = permissionSet.ViewOffline,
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
				HasUseViaProxyAccess = permissionSet.UseViaProxy,
				HasViewRecordedSessionsAccess = permissionSet.ViewRecordedSessions,
				HasAnyGrantPermission = permissionSet.HasAnyGrantPermission(),
				HasSetBlockInheritanceAccess = permissionSet.SetBlockInheritance,
				AskForCommentOnViewPassword = promptSet.ViewEntryPassword,
				AskForCommentOnSecurityDialog = promptSet.GrantPermissions,
				AskForCommentOnNotificationsDialog = promptSet.ModifyNotificationSettings,
				AskForCommentOnProxyDialog = promptSet.ModifyProxySettings,
				AskForCommentOnReqCommDialog = promptSet.ModifyCommentSettings,
				AskForCommentOnPasswordAutoChangeDialog = promptSet.ModifyPasswordAutoChangeSettings,
				AskForCommentOnViewOffline = promptSet.ViewOffline,
				AskForCommentOnModifyEntries = promptSet.ModifyEntries,
				AskForCommentOnMoveEntries = promptSet.MoveEntries,
				Id = model.Id,
				Name = model.Name,
				Username = String.Empty,
				DirectoryDistinguishedName = String.Empty,
				Url = String.Empty,
				Notes = String.Empty,
				ProxyPlaceholderUsername = String.Empty,
				ProxyPlaceholderPassword = String.Empty,
				PermissionInheritanceBlocked = model.PermissionInheritanceBlocked,
			};

			// Everything beyond name, id and permission flags is gated on ViewEntryContents;
			// CredentialGroupId stays Guid.Empty and the lists stay empty when it is false.
			if (permissionSet.ViewEntryContents)
			{
				ret.Username = model.Username;
                ret.DirectoryDistinguishedName = model.DirectoryDistinguishedName;
				ret.Url = model.Url;
				ret.Notes = model.Notes;
				ret.ProxyPlaceholderUsername = model.ProxyPlaceholderUsername;
				ret.ProxyPlaceholderPassword = model.ProxyPlaceholderPassword;
				ret.ProxyUniqueIdentifier = model.UniqueIdentifier;
				// Fresh lists are built here, so edits to the returned object do not touch the
				// model's collections.
				ret.ProxyPostUrls = model.ProxyPostUrls.Select(PostProxyUrl.FromDataModel).ToList();
				ret.ProxyRedirectUrls = model.ProxyRedirectUrls.Select(RedirectProxyUrl.FromDataModel).ToList();
				ret.Created = model.Created;
				ret.Modified = model.Modified;
				ret.Expires = model.Expires;
				// skipPath leaves Path and FullPath null, which is how a restore keeps them out of
				// the result.
				if (!skipPath)
				{
					ret.Path = model.Path;
					ret.FullPath = model.FullPath;
				}
				// Custom fields are split by FieldType into two lists; a field of any other type
				// appears in neither.
				ret.CustomApplicationFields = model.CustomFields
					.Where(cf => cf.FieldType == CustomFieldType.CustomApplicationField)
					.Select(CustomField.FromDataModel)
					.ToList();

				ret.CustomUserFields = model.CustomFields
					.Where(cf => cf.FieldType == CustomFieldType.CustomUserField)
					.Select(CustomField.FromDataModel)
					.ToList();
				// A failure while reading tags degrades to an empty tag list instead of failing
				// the whole conversion.
				try
				{
					ret.Tags = model.Tags.Select(Tag.FromDataModel).ToList();
				}
				catch (Exception)
				{
					ret.Tags = new List<Tag>();
				}
				ret.FileAttachments = model.FileAttachments.Select(FileAttachment.FromDataModel).ToList();
				// An entry without a group reports Guid.Empty rather than throwing.
				ret.CredentialGroupId = model.CredentialGroup != null ? model.CredentialGroup.Id : Guid.Empty;
			}

			return ret;
		}
		/// <summary>
		/// Copies the properties on this class to a data model object.
		/// </summary>
		/// <param name="scope">The DataScope to load related objects with.</param>
		/// <param name="model">The data model object to modify.</param>
		/// <param name="modifyCustomApplicationFields">Will update custom fields marked as application specific</param>
		/// <param name="updateAll">Will not filter anything out</param>
		/// <param name="updateProxy">Whether the proxy settings should be updated</param>
		/// <param name="moveEntry">Whether the entries group will be updated</param>
		internal void CopyToDataModel(MelveTec.DataScope scope, ICredential model, bool modifyCustomApplicationFields, bool updateAll, bool updateProxy = false, bool moveEntry = true)
		{
			model.Username = this.Username;
            model.DirectoryDistinguishedName = this.DirectoryDistinguishedName;
			// A null Password means "unchanged", so the stored password is only overwritten when a
			// value was supplied; an empty string still overwrites.
			if (this.Password != null)
			{
				// set the plain text password so that the model will know how to set it's encryption flag depending on the server encryption setting
				model.PlainTextPassword = this.Password;
			}
			model.Url = this.Url;
			// Moving requires the target group to exist; Guid.Empty or an unknown id throws before
			// any proxy or base fields are copied, though Username and Url are already set.
			if (moveEntry)
			{
				model.CredentialGroup = scope.Repository.SingleOrDefault<ICredentialGroup>(this.CredentialGroupId);
				if (model.CredentialGroup == null)
				{
					throw new BLFaultExceptionInvalidArgument("Cannot find the folder for the provided entry.");
				}
			}
			// Proxy URLs are replaced wholesale, clearing first so no stale URL survives; only the
			// Url of each item is carried over.
			if (updateProxy)
			{
				//update the proxy settings
				model.ProxyPostUrls.Clear();
				model.ProxyRedirectUrls.Clear();

				model.ProxyPostUrls.AddRange(this.ProxyPostUrls.Select(x => new ProxyPostUrl() { Url = x.Url }));
				model.ProxyRedirectUrls.AddRange(this.ProxyRedirectUrls.Select(x => new ProxyRedirectUrl() { Url = x.Url }));
				model.UniqueIdentifier = this.ProxyUniqueIdentifier;
			}
			// The base copy runs last, after the entry-specific fields, and receives the same
			// filter flags.
			base.CopyToDataModel(scope, model, modifyCustomApplicationFields, updateAll, updateProxy);
		}
	}
}
