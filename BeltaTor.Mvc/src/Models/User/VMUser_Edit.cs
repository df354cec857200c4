/*
 * A view model for editing a user. The constructor registers maps that pair its properties with
 * members of an IUser. Overridden load and save hooks then adjust the mapped values. When the user
 * belongs to a directory, its schema decides which fields stay editable, and the identity
 * configuration decides the email rules. RefreshFlags has to run before a display-field load,
 * because DoSpecialLoadFromModel reads the CanModify flags.
 */
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc;
using Pleasant.Web.Mvc.ViewModel;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;

namespace BeltaTor.Mvc.Models.User
{
	public class VMUser_Edit : VMBase<VMUser_Edit, IUser>
	{
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AccountName")]
		public string UserName { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DisplayName")]
		public string DisplayName { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailAddress"), NoAutoSave, EmailAddress]
		public string Email { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ConfirmedQuestion"), NoAutoSave]
		public bool EmailConfirmed { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PhoneNumber"), NoAutoSave]
		public string Phone { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ConfirmedQuestion"), NoAutoSave]
		public bool PhoneConfirmed { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Policy")]
		public Guid? DirectPolicy { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "Roles"), NoAutoSave]
		public IEnumerable<Guid> LocalRoles { get; set; }

		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryInheritedRoles")]
		[ReadOnly(true)]
		public IEnumerable<string> DirectoryRoles { get; set; }

		[ReadOnly(true)]
		public bool CanModifyUserName { get; set; }

		[ReadOnly(true)]
		public bool CanModifyDisplayName { get; set; }

		[ReadOnly(true)]
		public bool CanModifyEmailAddress { get; set; }

		[ReadOnly(true)]
		public bool CanModifyPhone { get; set; }

		[ReadOnly(true)]
		public bool EmailIsRequired { get; set; }

		[ReadOnly(true)]
		public bool EmailIsUserName { get; set; }

		private ModelMap IdMap;

		private ModelMap UserNameMap;

		private ModelMap DisplayNameMap;

		private ModelMap EmailMap;

		private ModelMap EmailConfirmedMap;

		private ModelMap PhoneMap;

		private ModelMap PhoneConfirmedMap;

		private ModelMap DirectPolicyMap;

		private ModelMap LocalRolesMap;

		private ModelMap DirectoryRolesMap;

		/// <summary>
		/// The user name is read through DirectoryQualifiedName but written back to the plain
		/// UserName. LocalRoles starts as an empty list, so it is not null before any load.
		/// </summary>
		public VMUser_Edit() : base(true)
		{
			IdMap = ModelMap(m => (object)m.Id);
			UserNameMap = ModelMap(m => m.UserName).Load(x => x.DirectoryQualifiedName()).Save(x => x.UserName);
			DisplayNameMap = ModelMap(m => m.DisplayName);
			EmailMap = ModelMap(m => m.Email);
			EmailConfirmedMap = ModelMap(m => m.Info.EmailConfirmed);
			PhoneMap = ModelMap(m => m.Phone);
			PhoneConfirmedMap = ModelMap(m => m.Info.PhoneConfirmed);
			DirectPolicyMap = ModelMapId<IUserPolicy>(m => m.DirectPolicy);
			// Direct roles are split by whether they have a directory. Roles without one go to
			// LocalRoles as ids. Roles with one go to DirectoryRoles as qualified names.
			LocalRolesMap = ModelMap(m => m.DirectRoles.Where(r => r.Directory == null).Select(r => r.Id).ToList());
			DirectoryRolesMap = ModelMap(m => m.DirectRoles.Where(r => r.Directory != null).Select(r => r.DirectoryQualifiedName()).ToList());
			LocalRoles = new List<Guid>();
		}

		/// <summary>
		/// Returns at once unless displayFieldsOnly is true. Each field the directory controls
		/// (flag false) is copied from the model, replacing what the view model held. The user name
		/// is also copied when it is empty. It takes the plain model.UserName, not the qualified
		/// name the map loads. Until RefreshFlags runs, all flags are false, so every field is
		/// copied.
		/// </summary>
		protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
		{
			if (!displayFieldsOnly)
				return;
			if (!CanModifyUserName || string.IsNullOrEmpty(UserName))
				UserName = model.UserName;
			if (!CanModifyDisplayName)
				DisplayName = model.DisplayName;
			if (!CanModifyEmailAddress)
			{
				Email = model.Email;
				EmailConfirmed = model.Info.EmailConfirmed;
			}
			if (!CanModifyPhone)
			{
				Phone = model.Phone;
				PhoneConfirmed = model.Info.PhoneConfirmed;
			}
		}

		/// <summary>
		/// Email and phone are marked NoAutoSave. They are written here, each paired with its
		/// confirmed flag.
		/// </summary>
		protected override void DoSpecialSaveToModel(IUser model)
		{
			model.SetEmail(Email, EmailConfirmed);
			model.SetPhoneNumber(Phone, PhoneConfirmed);
		}

		/// <summary>
		/// Reloads the user by Id and recomputes the flags before loading, so the load sees the
		/// current flags.
		/// </summary>
		public void RefreshDisplayFields(MelveTec.DataRepository repo, IIdentityConfiguration identityConfig)
		{
			var model = repo.Single<IUser>(Id);
			RefreshFlags(model, identityConfig);
			LoadFromModel(model, true);
		}

		protected virtual void RefreshFlags(IUser model, IIdentityConfiguration identityConfig)
		{
			// A schema is read only for users tied to a directory. Local users keep it null, which
			// makes every field editable.
			DirectorySchema schema = null;
			if (model.Directory != null)
				schema = DependencyResolver.Current.GetService<IDirectoryConnectionFactory>().GetSchemaSerializer(model.Directory).DeserializeFrom(model.Directory);
			// A directory user can never change the user name, whatever the mappings say.
			CanModifyUserName = schema == null;
			// A field stays editable only if the schema maps nothing to it. Example: a schema with
			// a DisplayName mapping and an empty Email mapping locks the display name but leaves
			// the email editable.
			CanModifyDisplayName = schema == null || string.IsNullOrEmpty(schema.FieldMappings.DisplayName);
			CanModifyEmailAddress = schema == null || string.IsNullOrEmpty(schema.FieldMappings.Email);
			CanModifyPhone = schema == null || string.IsNullOrEmpty(schema.FieldMappings.Phone);
			// Email is required only while it is editable, and then when confirmation is required
			// or email support is anything but NotRequired.
			EmailIsRequired = CanModifyEmailAddress && (identityConfig.EmailConfirmationRequired || identityConfig.EmailSupportStatus != EmailSupportStatus.NotRequired);
			// Unlike EmailIsRequired, this ignores the directory and depends only on the
			// configuration.
			EmailIsUserName = identityConfig.EmailSupportStatus == EmailSupportStatus.EmailIsUserName;
		}

		/// <summary>
		/// Computes the flags after the base FromModel has run, so that load saw the default false
		/// flags.
		/// </summary>
		public static VMUser_Edit FromModel(IUser model, IIdentityConfiguration identityConfig)
		{
			var vm = FromModel(model);
			vm.RefreshFlags(model, identityConfig);
			return vm;
		}
	}
}
