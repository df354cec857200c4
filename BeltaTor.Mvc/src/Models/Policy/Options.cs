/*
 * Two view models over IUserOptions: a read-only detail view that turns the default policy and
 * initial roles into names for display, and an edit view that carries them as Guid ids. Each
 * constructor registers its property mappings with ModelMap. The edit view handles initial roles
 * by hand: it reads role ids on load, and on save it clears the model's roles and refills them
 * from the repository.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using MelveTec;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using BeltaTor.Owin;
using Pleasant.Web.Mvc.Attributes;
using Pleasant.Web.Mvc.ViewModel;
using Kendo.Mvc.UI;
using System.Net.Mail;
using Kendo.Mvc.Extensions;

namespace BeltaTor.Mvc.Models.Policy
{
	#region Detail

	[ReadOnly(true)]
	public class VMOptions_Detail : VMBase<VMOptions_Detail, IUserOptions>
	{
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ConfirmedEmailRequired")]
		public bool EmailConfirmationRequired { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ManualConfirmationRequired")]
		public bool ManualConfirmationRequired { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DefaultPolicy")]
		public string DefaultPolicy { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "InitialRoles")]
		public IEnumerable<string> InitialRoles { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AllowRememberMe")]
		public bool AllowRememberMe { get; set; }


		ModelMap IdMap, EmailConfirmationRequiredMap, ManualConfirmationRequiredMap, DefaultPolicyMap, InitialRolesMap, AllowRememberMeMap;
		public VMOptions_Detail()
			: base(true)
		{
			IdMap = ModelMap  (m => (object)m.Id);
			EmailConfirmationRequiredMap = ModelMap(m => (object)m.EmailConfirmationRequired);
			ManualConfirmationRequiredMap = ModelMap(m => (object)m.ManualConfirmationRequired);
			// The detail view shows the default policy by its Name, not by its id.
			DefaultPolicyMap = ModelMap(m => m.DefaultPolicy.Name);
			// ToList turns the role names into a list, so the view model does not keep a deferred
			// query over the model's roles.
			InitialRolesMap = ModelMap(m => m.InitialRoles.Select(x => x.Name).ToList());
			AllowRememberMeMap = ModelMap(m => (object)m.AllowRememberMe);
		}
	}

	#endregion
	#region Edit

	public class VMOptions_Edit : VMBase<VMOptions_Edit, IUserOptions>
	{
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailConfirmationRequiredQuestion")]
		public bool EmailConfirmationRequired { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ManualConfirmationRequiredQuestion")]
		public bool ManualConfirmationRequired { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DefaultPolicy")]
		public Guid DefaultPolicy { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "InitialRoles")]
		public IEnumerable<Guid> InitialRoles { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AllowRememberMe")]
		public bool AllowRememberMe { get; set; }

		protected override void DoSpecialLoadFromModel(IUserOptions model, bool displayFieldsOnly)
		{
			// When only display fields are loaded, role ids are not read and InitialRoles keeps
			// its current value.
			if (displayFieldsOnly)
			{
				return;
			}
			InitialRoles = model.InitialRoles.Select(x => x.Id).ToList();
		}

		protected override void DoSpecialSaveToModel(IUserOptions model)
		{
			// Clearing first makes the posted set replace the old one, so a null or empty
			// InitialRoles leaves the model with no initial roles.
			model.InitialRoles.Clear();
			if (InitialRoles != null && InitialRoles.Any())
			{
				using (var scope = new DataScope(RepoSource.Inherit<IRole>()))
				{
					// Only ids that match an existing role are added, and each matching role is
					// added once. For example, ids {A, A, X} where X does not exist add role A a
					// single time.
					model.InitialRoles.AddRange(scope.Repository.Linq<IRole>().Where(x => InitialRoles.Contains(x.Id)));
				}
			}
		}

		/// <summary>
		/// There is no InitialRolesMap here; initial roles go through DoSpecialLoadFromModel and
		/// DoSpecialSaveToModel instead.
		/// </summary>
		ModelMap IdMap, EmailConfirmationRequiredMap, ManualConfirmationRequiredMap, DefaultPolicyMap, AllowRememberMeMap;
		public VMOptions_Edit()
			: base(true)
		{
			IdMap = ModelMap(m => (object)m.Id );
			EmailConfirmationRequiredMap = ModelMap(m => (object)m.EmailConfirmationRequired );
			ManualConfirmationRequiredMap = ModelMap(m => (object)m.ManualConfirmationRequired );
			// The edit form's DefaultPolicy Guid is tied to the model's IUserPolicy reference.
			DefaultPolicyMap = ModelMapId <IUserPolicy>(m => m.DefaultPolicy );
			AllowRememberMeMap = ModelMap(m => (object)m.AllowRememberMe );
		}
	}

	#endregion
}
