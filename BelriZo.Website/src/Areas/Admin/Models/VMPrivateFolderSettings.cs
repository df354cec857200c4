/*
 * Holds the private-folder settings shown on an admin form: whether imports auto-create private
 * folders, the Id of the default permission set, and the permission-set options to choose from.
 * The two-argument constructor copies both settings from a UserSettings object and wraps each
 * supplied PermissionSet in a VMPermissionDefaultOption.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BelriZo.Business;
using BelriZo.Client;
using BelriZo.Localization;
using System.ComponentModel.DataAnnotations;

namespace BelriZo.Website.Areas.Admin.Models {

	public class VMPrivateFolderSettings {

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AutoCreateFoldersForADUsersMessage")]
		public bool CreatePrivateFoldersForImports { get; set; }

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "DefaultAccessLevelSetPrivateFolders")]
		public Guid DefaultPermissionForPrivateFolders { get; set; }

		public IList<VMPermissionDefaultOption> PermissionSets {get;set;}

		public VMPrivateFolderSettings() {
		}

		public VMPrivateFolderSettings(UserSettings blObj, IList<PermissionSet> permissionSets) : this() {
			this.CreatePrivateFoldersForImports = blObj.CreatePrivateFoldersForImports;
			this.DefaultPermissionForPrivateFolders= blObj.DefaultPermissionForPrivateFolders;

			// ToList builds the option list once, in the order the permission sets were supplied;
			// with the parameterless constructor PermissionSets stays null.
			this.PermissionSets = permissionSets.Select(ps => new VMPermissionDefaultOption(ps)).ToList();
		}
	}

}
