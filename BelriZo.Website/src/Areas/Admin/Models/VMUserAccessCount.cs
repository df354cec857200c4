/*
 * Builds one read-only row of the user access report from an IUser through VMBase. The constructor
 * creates ModelMaps for the user's id, display name, user name, a joined list of direct roles and
 * the visible folder and entry counts, and keeps each in a private field.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using BelriZo.Localization;
using Pleasant.Web.Mvc.ViewModel;

namespace BelriZo.Website.Areas.Admin.Models
{
	[ReadOnly(true)]
	public class VMUserAccessCount : VMBase<VMUserAccessCount,IUser>
	{
		private ModelMap IdMap;
		
		private ModelMap FullNameMap;
		
		private ModelMap UserNameMap;
		
		private ModelMap RoleStringMap;
		
		private ModelMap FolderCountMap;

		private ModelMap CredentialCountMap;

		/// <summary>
		/// The counts are the folders and entries the user reaches through its own access rows or its direct roles'.
		/// </summary>
		public VMUserAccessCount() : base(true)
		{
			IdMap = ModelMap(m => m.Id);
			// The report's full name is the user's DisplayName.
			FullNameMap = ModelMap(m => m.DisplayName);
			UserNameMap = ModelMap(m => m.UserName);
			// Only direct roles are joined, comma-separated in the order the user holds them. For
			// example, roles Admins and Auditors give "Admins, Auditors", and a user with no
			// direct roles gets an empty string.
			RoleStringMap = ModelMap(m => string.Join(", ", m.DirectRoles.Select(r => r.Name)));
			FolderCountMap = ModelMap(m => m.VisibleCredentialGroupsCount);
			CredentialCountMap = ModelMap(m => m.VisibleCredentialsCount);
		}

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "FullName")]  
		public string FullName{get;set;}
		
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessReportUsername")]  
		public string UserName{get;set;}
		
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Roles")]  
		public string RoleString{get;set;}
		
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessReportFolderCount")]  
		public Int32 FolderCount{get;set;}
		
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessReportCredentialCount")]  
		public Int32 CredentialCount{get;set;}
	}
}
