/*
 * Backs one row of the admin grid of permission sets. The second constructor copies every ability
 * flag and Grant flag from a business PermissionSet. It also turns the access rules that use the
 * set into display rows, which InUse is derived from. ToBusinessObject copies the flags and name
 * back into a new PermissionSet and turns the string Id back into a Guid. The list of rules in use
 * is not carried back, so it only serves display. Any flag added to one side of the mapping has to
 * be added to the constructor, to ToBusinessObject and to PermissionSet, or it silently stays
 * false.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business;
using BelriZo.Business.Security;

namespace BelriZo.Website.Areas.Admin.Models
{
	public class VMPermissionSet_GridEntry
	{
		/// <summary>
		/// Held as text so it can travel through the grid and forms; ToBusinessObject turns it back
		/// into a Guid.
		/// </summary>
		public string Id { get; set; }
		public string Name { get; set; }

		/// <summary>
		/// Column labels come from the website resource file. The resource key does not always
		/// match the property name: ModifyEntries uses "UpdateEntries" and ViewEntryPassword uses
		/// "ViewPassword".
		/// </summary>
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "AddEntries")]
		public bool AddEntries { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "AddFolders")]
		public bool AddFolders { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "DeleteEntries")]
		public bool DeleteEntries { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "DeleteFolders")]
		public bool DeleteFolders { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "UpdateEntries")]
		public bool ModifyEntries { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "UpdateProxySettings")]
		public bool ModifyProxySettings { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "UpdateNotificationSettings")]
		public bool ModifyNotificationSettings { get; set; }
        [Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "UpdateCommentSettings")]
        public bool ModifyCommentSettings { get; set; }
        [Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "UpdatePasswordAutoChangeSettings")]
        public bool ModifyPasswordAutoChangeSettings { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "UpdateFolderNames")]
		public bool ModifyFolderNames { get; set; }
        [Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "MoveEntries")]
        public bool MoveEntries { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "MoveFolders")]
		public bool MoveFolders { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ViewEntryContents")]
		public bool ViewEntryContents { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ViewPassword")]
		public bool ViewEntryPassword { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ViewEntryNames")]
		public bool ViewEntryNames { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ViewFolders")]
		public bool ViewFolders { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ViewHistory")]
		public bool ViewEntryHistory { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ViewSecurity")]
		public bool ViewSecurity { get; set; }
		[Display(ResourceType = typeof(Localization.BelriZo_Website_Resources), Name = "ViewOffline")]
		public bool ViewOffline { get; set; }
		/// <summary>
		/// From here on no property has a Display attribute, so these get no localized label from
		/// the resource file.
		/// </summary>
		public bool SetBlockInheritance { get; set; }
		public bool UseViaProxy { get; set; }
		public bool ViewRecordedSessions { get; set; }
		/// <summary>
		/// Every ability flag above has a Grant counterpart with the same suffix in this block, and
		/// GrantPermissions is the one Grant flag with no ability flag beside it.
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
		public bool GrantPermissions { get; set; }
		public bool GrantSetBlockInheritance { get; set; }
		public bool GrantViewOffline { get; set; }

		/// <summary>
		/// The null check is needed because WhereInUse has a public setter and may be set to null;
		/// otherwise a set counts as in use once at least one rule refers to it.
		/// </summary>
		public bool InUse { get { return WhereInUse != null && WhereInUse.Any(); } }
		/// <summary>
		/// Leaves Id and Name null and every flag false, and starts WhereInUse as an empty list, so
		/// InUse reads false.
		/// </summary>
		public VMPermissionSet_GridEntry()
		{
			WhereInUse = new List<AccessLevelRule>();
		}
		public IEnumerable<AccessLevelRule> WhereInUse { get; set; }
		/// <summary>
		/// A display row for one access rule: path comes from the rule's FullPath, Name is already
		/// formatted for display, and AccessRuleType holds the enum's name as a string.
		/// </summary>
		public class AccessLevelRule {
			public string path { get; set; }
			public string Name { get; set; }
			public string AccessRuleType { get; set; }
		}
		/// <summary>
		/// Needs a non-null model and accessRows; Select throws ArgumentNullException on a null
		/// sequence.
		/// </summary>
		public VMPermissionSet_GridEntry(PermissionSet model, IEnumerable<PermissionSetAccessRule> accessRows)
		{
			// Stored as Guid text, which new Guid in ToBusinessObject parses back to the same
			// value.
			Id = model.Id.ToString();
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
			GrantModifyNotificationSettings = model.GrantModifyNotificationSettings;
			GrantModifyCommentSettings = model.GrantModifyCommentSettings;
			GrantModifyPasswordAutoChangeSettings = model.GrantModifyPasswordAutoChangeSettings;
			GrantModifyFolderNames = model.GrantModifyFolderNames;
			GrantMoveEntries = model.GrantMoveEntries;
			GrantMoveFolders = model.GrantMoveFolders;
			GrantViewEntryContents = model.GrantViewEntryContents;
			GrantViewEntryPassword = model.GrantViewEntryPassword;
			GrantViewEntryNames = model.GrantViewEntryNames;
			GrantViewFolders = model.GrantViewFolders;
			GrantViewEntryHistory = model.GrantViewEntryHistory;
			GrantViewSecurity = model.GrantViewSecurity;
			GrantUseViaProxy = model.GrantUseViaProxy;
			GrantViewRecordedSessions = model.GrantViewRecordedSessions;
			GrantPermissions = model.GrantPermissions;
			GrantSetBlockInheritance = model.GrantSetBlockInheritance;
			ViewOffline = model.ViewOffline;
			GrantViewOffline = model.GrantViewOffline;
			// User rules keep their plain name; every other rule type is shown in brackets, so a
			// rule named Admins of another type shows as "[Admins]". ToList runs the query once
			// here, so later reads of WhereInUse do not re-enumerate accessRows.
			WhereInUse = accessRows.Select(z => new AccessLevelRule { path = z.FullPath, Name = z.AccessRuleType == AccessRuleType.User ? z.Name : string.Format("[{0}]", z.Name), AccessRuleType = z.AccessRuleType.ToString() }).ToList();
		}
		/// <summary>
		/// Builds a fresh PermissionSet from this row's flags. A null or whitespace Id becomes
		/// default(Guid), and any other text that is not in GUID form makes new Guid throw
		/// FormatException. WhereInUse is not copied.
		/// </summary>
		public PermissionSet ToBusinessObject()
		{
			var rv = new PermissionSet
			{
				Id = string.IsNullOrWhiteSpace(Id) ? default(System.Guid) : new System.Guid(Id),
				Name = Name,
				AddEntries = AddEntries,
				AddFolders = AddFolders,
				DeleteEntries = DeleteEntries,
				DeleteFolders = DeleteFolders,
				ModifyEntries = ModifyEntries,
				ModifyProxySettings = ModifyProxySettings,
				ModifyFolderNames = ModifyFolderNames,
				ModifyNotificationSettings = ModifyNotificationSettings,
				ModifyCommentSettings = ModifyCommentSettings,
				ModifyPasswordAutoChangeSettings = ModifyPasswordAutoChangeSettings,
				MoveEntries = MoveEntries,
				MoveFolders = MoveFolders,
				ViewEntryContents = ViewEntryContents,
				ViewEntryPassword = ViewEntryPassword,
				ViewEntryNames = ViewEntryNames,
				ViewFolders = ViewFolders,
				ViewEntryHistory = ViewEntryHistory,
				ViewSecurity = ViewSecurity,
				SetBlockInheritance = SetBlockInheritance,
				UseViaProxy = UseViaProxy,
				ViewRecordedSessions = ViewRecordedSessions,
				GrantAddEntries = GrantAddEntries,
				GrantAddFolders = GrantAddFolders,
				GrantDeleteEntries = GrantDeleteEntries,
				GrantDeleteFolders = GrantDeleteFolders,
				GrantModifyEntries = GrantModifyEntries,
				GrantModifyProxySettings = GrantModifyProxySettings,
				GrantModifyNotificationSettings = GrantModifyNotificationSettings,
				GrantModifyCommentSettings = GrantModifyCommentSettings,
				GrantModifyPasswordAutoChangeSettings = GrantModifyPasswordAutoChangeSettings,
				GrantModifyFolderNames = GrantModifyFolderNames,
				GrantMoveEntries = GrantMoveEntries,
				GrantMoveFolders = GrantMoveFolders,
				GrantViewEntryContents = GrantViewEntryContents,
				GrantViewEntryPassword = GrantViewEntryPassword,
				GrantViewEntryNames = GrantViewEntryNames,
				GrantViewFolders = GrantViewFolders,
				GrantViewEntryHistory = GrantViewEntryHistory,
				GrantViewSecurity = GrantViewSecurity,
				GrantUseViaProxy = GrantUseViaProxy,
				GrantViewRecordedSessions = GrantViewRecordedSessions,
				GrantPermissions = GrantPermissions,
				GrantSetBlockInheritance = GrantSetBlockInheritance,
				ViewOffline = ViewOffline,
				GrantViewOffline = GrantViewOffline
			};
			// Returns a new object each call, so changing it does not change this view model.
			return rv;
		}
	}
}
