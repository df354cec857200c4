using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using BelriZo.Localization;
using Pleasant.Web.Mvc.ViewModel;

namespace BelriZo.Website.Areas.Admin.Models
{
	/// <summary>
	/// A read-only report row per user; RoleString holds the user's roles as a single text value.
	/// </summary>
	[ReadOnly(true)]
	public class VMUserAccessCount : VMBase<VMUserAccessCount,IUser>
	{
		/// <summary>
		/// These ModelMap fields are declared but never assigned in this class.
		/// </summary>
		private ModelMap IdMap;
		
		private ModelMap FullNameMap;
		
		private ModelMap UserNameMap;
		
		private ModelMap RoleStringMap;
		
		private ModelMap FolderCountMap;

		private ModelMap CredentialCountMap;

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
