/*
 * Builds one row of the role access report from an IRole. The constructor uses the VMBase ModelMap
 * helper to tie the role's id, name and visible folder and entry counts to this view model, and
 * keeps each map in a private field.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using BelriZo.Business.Data;
using BelriZo.Localization;
using Pleasant.Web.Mvc.ViewModel;

namespace BelriZo.Website.Areas.Admin.Models
{
	/// <summary>
	/// A read-only report row: the role and the folders and entries its access rows reach.
	/// </summary>
	[ReadOnly(true)]
	public class VMRoleAccessCount : VMBase<VMRoleAccessCount,IRole>
	{
		private ModelMap IdMap;
		
		private ModelMap NameMap;
		
		private ModelMap FolderCountMap;

		private ModelMap CredentialCountMap;

		public VMRoleAccessCount() : base(true)
		{
			IdMap = ModelMap(m => m.Id);
			NameMap = ModelMap(m => m.Name);
			// Folders in the report are credential groups and entries are credentials, so the two
			// counts come from the role's visible group and credential totals.
			FolderCountMap = ModelMap(m => m.VisibleCredentialGroupsCount);
			CredentialCountMap = ModelMap(m => m.VisibleCredentialsCount);
		}

		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Name")]  
		public string Name{get;set;}
		
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessReportFolderCount")]  
		public Int32 FolderCount{get;set;}
		
		[Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "AccessReportCredentialCount")]  
		public Int32 CredentialCount{get;set;}
	}
}
