/*
 * Holds a flat copy of one action's 45 permission flags plus its Id and Name, moved to and from an
 * ICredObjAction data model. CopyFromModel fills every property from the model. CopyToModel writes
 * everything except Id back, so an edit never changes the model's identity.
 */
using BelriZo.Business.Data;

namespace BelriZo.Business {
	/// <summary>
	/// Neither copy method derives one flag from another. Each property is read and written
	/// independently.
	/// </summary>
	public class CredObjAction {
		/// <summary>
		/// This is filled only by CopyFromModel and stays Guid.Empty on a new instance until a
		/// model is loaded.
		/// </summary>
		public System.Guid Id { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// The flags from here to ViewRecordedSessions are the 21 plain permissions, and each has a
		/// Grant-prefixed twin further down.
		/// </summary>
		public bool AddEntries { get; set; }
		public bool AddFolders { get; set; }
		public bool DeleteEntries { get; set; }
		public bool DeleteFolders { get; set; }
		public bool ModifyEntries { get; set; }
		public bool ModifyProxySettings { get; set; }
		public bool ModifyFolderNames { get; set; }
		public bool ModifyNotificationSettings { get; set; }
		public bool ModifyCommentSettings { get; set; }
		public bool ModifyPasswordAutoChangeSettings { get; set; }
		public bool MoveEntries { get; set; }
		public bool MoveFolders { get; set; }
		public bool ViewEntryContents { get; set; }
		public bool ViewEntryPassword { get; set; }
		public bool ViewEntryNames { get; set; }
		public bool ViewFolders { get; set; }
		public bool ViewEntryHistory { get; set; }
		public bool ViewSecurity { get; set; }
		public bool SetBlockInheritance { get; set; }
		public bool UseViaProxy { get; set; }
		public bool ViewRecordedSessions { get; set; }
		/// <summary>
		/// The Grant-prefixed flags are stored apart from the plain ones, so setting either flag of
		/// a pair leaves the other unchanged.
		/// </summary>
		public bool GrantAddEntries { get; set; }
		public bool GrantAddFolders { get; set; }
		public bool GrantDeleteEntries { get; set; }
		public bool GrantDeleteFolders { get; set; }
		public bool GrantModifyEntries { get; set; }
		public bool GrantModifyProxySettings { get; set; }
		public bool GrantModifyFolderNames { get; set; }
		public bool GrantModifyNotificationSettings { get; set; }
		public bool GrantModifyCommentSettings { get; set; }
		public bool GrantModifyPasswordAutoChangeSettings { get; set; }
		public bool GrantMoveEntries { get; set; }
		public bool GrantMoveFolders { get; set; }
		public bool GrantViewEntryContents { get; set; }
		public bool GrantViewEntryPassword { get; set; }
		public bool GrantViewEntryNames { get; set; }
		public bool GrantViewFolders { get; set; }
		public bool GrantViewEntryHistory { get; set; }
		public bool GrantViewSecurity { get; set; }
		public bool GrantUseViaProxy { get; set; }
		public bool GrantViewRecordedSessions { get; set; }
		/// <summary>
		/// GrantPermissions is the only flag without a plain counterpart.
		/// </summary>
		public bool GrantPermissions { get; set; }
		public bool GrantSetBlockInheritance { get; set; }
		/// <summary>
		/// ViewOffline and its Grant twin come after the other flags but are copied in both
		/// directions like the rest.
		/// </summary>
		public bool ViewOffline { get; set; }
		public bool GrantViewOffline { get; set; }

		/// <summary>
		/// A null model returns without change, so every property keeps its earlier value.
		/// Otherwise all 47 properties, including Id and Name, are overwritten.
		/// </summary>
		public void CopyFromModel(ICredObjAction model) {
			if(model == null) {
				return;
			}
			Id = model.Id;
			Name = model.Name;
			AddEntries = model.AddEntries;
			AddFolders = model.AddFolders;
			DeleteEntries = model.DeleteEntries;
			DeleteFolders = model.DeleteFolders;
			ModifyEntries = model.ModifyEntries;
			ModifyProxySettings = model.ModifyProxySettings;
			ModifyFolderNames = model.ModifyFolderNames;
			ModifyNotificationSettings = model.ModifyNotificationSettings;
			ModifyCommentSettings = model.ModifyCommentSettings;
			ModifyPasswordAutoChangeSettings = model.ModifyPasswordAutoChangeSettings;
			MoveEntries = model.MoveEntries;
			MoveFolders = model.MoveFolders;
			ViewEntryContents = model.ViewEntryContents;
			ViewEntryPassword = model.ViewEntryPassword;
			ViewEntryNames = model.ViewEntryNames;
			ViewFolders = model.ViewFolders;
			ViewEntryHistory = model.ViewEntryHistory;
			ViewSecurity = model.ViewSecurity;
			SetBlockInheritance = model.SetBlockInheritance;
			UseViaProxy = model.UseViaProxy;
			ViewRecordedSessions = model.ViewRecordedSessions;
			GrantAddEntries = model.GrantAddEntries;
			GrantAddFolders = model.GrantAddFolders;
			GrantDeleteEntries = model.GrantDeleteEntries;
			GrantDeleteFolders = model.GrantDeleteFolders;
			GrantModifyEntries = model.GrantModifyEntries;
			GrantModifyProxySettings = model.GrantModifyProxySettings;
			GrantModifyFolderNames = model.GrantModifyFolderNames;
			GrantModifyNotificationSettings = model.GrantModifyNotificationSettings;
			GrantModifyCommentSettings = model.GrantModifyCommentSettings;
			GrantModifyPasswordAutoChangeSettings = model.GrantModifyPasswordAutoChangeSettings;
			GrantMoveEntries = model.GrantMoveEntries;
			GrantMoveFolders = model.GrantMoveFolders;
			GrantViewEntryContents = model.GrantViewEntryContents;
			GrantViewEntryPassword = model.GrantViewEntryPassword;
			GrantViewEntryNames = model.GrantViewEntryNames;
			GrantViewFolders = model.GrantViewFolders;
			GrantViewEntryHistory = model.GrantViewEntryHistory;
			GrantViewSecurity = model.GrantViewSecurity;
			GrantUseViaProxy = model.GrantUseViaProxy;
			GrantPermissions = model.GrantPermissions;
			GrantViewRecordedSessions = model.GrantViewRecordedSessions;
			GrantSetBlockInheritance = model.GrantSetBlockInheritance;
			ViewOffline = model.ViewOffline;
			GrantViewOffline = model.GrantViewOffline;
		}

		/// <summary>
		/// Writes Name and all 45 flags onto the model but not Id. There is no null check here, so
		/// a null model throws NullReferenceException at the first assignment.
		/// </summary>
		public void CopyToModel(ICredObjAction model) {
			model.Name = Name;
			model.AddEntries = AddEntries;
			model.AddFolders = AddFolders;
			model.DeleteEntries = DeleteEntries;
			model.DeleteFolders = DeleteFolders;
			model.ModifyEntries = ModifyEntries;
			model.ModifyProxySettings = ModifyProxySettings;
			model.ModifyFolderNames = ModifyFolderNames;
			model.ModifyNotificationSettings = ModifyNotificationSettings;
			model.ModifyCommentSettings = ModifyCommentSettings;
			model.ModifyPasswordAutoChangeSettings = ModifyPasswordAutoChangeSettings;
			model.MoveEntries = MoveEntries;
			model.MoveFolders = MoveFolders;
			model.ViewEntryContents = ViewEntryContents;
			model.ViewEntryPassword = ViewEntryPassword;
			model.ViewEntryNames = ViewEntryNames;
			model.ViewFolders = ViewFolders;
			model.ViewEntryHistory = ViewEntryHistory;
			model.ViewSecurity = ViewSecurity;
			model.SetBlockInheritance = SetBlockInheritance;
			model.UseViaProxy = UseViaProxy;
			model.ViewRecordedSessions = ViewRecordedSessions;
			model.GrantAddEntries = GrantAddEntries;
			model.GrantAddFolders = GrantAddFolders;
			model.GrantDeleteEntries = GrantDeleteEntries;
			model.GrantDeleteFolders = GrantDeleteFolders;
			model.GrantModifyEntries = GrantModifyEntries;
			model.GrantModifyProxySettings = GrantModifyProxySettings;
			model.GrantModifyFolderNames = GrantModifyFolderNames;
			model.GrantModifyNotificationSettings = GrantModifyNotificationSettings;
			model.GrantModifyCommentSettings = GrantModifyCommentSettings;
			model.GrantModifyPasswordAutoChangeSettings = GrantModifyPasswordAutoChangeSettings;
			model.GrantMoveEntries = GrantMoveEntries;
			model.GrantMoveFolders = GrantMoveFolders;
			model.GrantViewEntryContents = GrantViewEntryContents;
			model.GrantViewEntryPassword = GrantViewEntryPassword;
			model.GrantViewEntryNames = GrantViewEntryNames;
			model.GrantViewFolders = GrantViewFolders;
			model.GrantViewEntryHistory = GrantViewEntryHistory;
			model.GrantViewSecurity = GrantViewSecurity;
			model.GrantUseViaProxy = GrantUseViaProxy;
			model.GrantViewRecordedSessions = GrantViewRecordedSessions;
			model.GrantPermissions = GrantPermissions;
			model.GrantSetBlockInheritance = GrantSetBlockInheritance;
			model.ViewOffline = ViewOffline;
			model.GrantViewOffline = GrantViewOffline;
		}
	}
}
