namespace BeltaTor.Mvc.Models.Account
{
	using Pleasant.Extensions;
	using BeltaTor.DirectoryServices;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	using System.Security.Claims;
	using System.Web.Mvc;
	using Localization;
	using Pleasant.Web.Mvc.ViewModel;
	using Pleasant.Authorization;
	using BeltaTor.Model;
	using System.Linq.Expressions;
	
	/// <summary>
	/// General
	/// </summary>
	[ReadOnly(true)]
	public class VMAccount_Detail_General : VMBase<VMAccount_Detail_General, IUser>
	{
		private ModelMap IdMap;
		private ModelMap UserNameMap;
		private ModelMap DisplayNameMap;
		private ModelMap EmailMap;
		private ModelMap EmailConfirmedMap;
		private ModelMap PhoneMap;
		private ModelMap PhoneConfirmedMap;
		#region Properties
		#region General
		/// <summary>
		/// Gets or sets the user name to which the account maps.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "AccountName")]
		public string UserName { get; set; }
		/// <summary>
		/// Gets or sets the display name for the account.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DisplayName")]
		public string DisplayName { get; set; }
		/// <summary>
		/// Gets or sets the email for the account.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "EmailAddress")]
		public string Email { get; set; }
		/// <summary>
		/// Gets or sets whether the email for the account has been confirmed.
		/// </summary>
		public bool EmailConfirmed { get; set; }
		/// <summary>
		/// Gets or sets the phone for the account.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "PhoneNumber")]
		public string Phone { get; set; }
		/// <summary>
		/// Gets or sets whether the phone number for the account has been confirmed.
		/// </summary>
		public bool PhoneConfirmed { get; set; }
		/// <summary>
		/// Gets or sets the email verification action.
		/// </summary>
		public VerifyActionType EmailVerifyAction { get; set; }
		/// <summary>
		/// Gets or sets the phone verification action.
		/// </summary>
		public VerifyActionType PhoneVerifyAction { get; set; }
		/// <summary>
		/// Gets or sets whether the display name can be modified.
		/// </summary>
		public bool CanModifyDisplayName { get; set; }
		/// <summary>
		/// Gets or sets whether the email address can be modified.
		/// </summary>
		public bool CanModifyEmailAddress { get; set; }
		/// <summary>
		/// Gets or sets whether the email address can be changed from the existing.
		/// </summary>
		/// <remarks>Differs from <see cref="CanModifyEmailAddress"/> in that email verification must be on in order to change the address.</remarks>
		public bool CanChangeEmailAddress { get; set; }
		/// <summary>
		/// Gets or sets whether the phone number can be modified.
		/// </summary>
		public bool CanModifyPhone { get; set; }
		/// <summary>
		/// Gets or sets whether the phone number can be changed from the existing.
		/// </summary>
		/// <remarks>Differs from <see cref="CanModifyPhone"/> in that phone verification must be on in order to change the phone.</remarks>
		public bool CanChangePhone { get; set; }
		#endregion
		#endregion
		#region Methods
		/// <summary>
		/// Builds a view model from the account.
		/// </summary>
		/// <param name="model">account</param>
		/// <param name="identityConfig">identity configuration</param>
		/// <param name="identityMvcConfiguration">MVC configuration</param>
		/// <returns></returns>
		public static VMAccount_Detail_General FromModel(IUser model, IIdentityConfiguration identityConfig, IIdentityMvcConfiguration identityMvcConfiguration)
		{
			VMAccount_Detail_General result = FromModel(model);
			// When global email confirmation is required, that overrides the MVC setting.
			result.EmailVerifyAction = identityConfig.EmailConfirmationRequired ? VerifyActionType.Required : identityMvcConfiguration.VerifyEmailAddressAction;
			result.PhoneVerifyAction = identityMvcConfiguration.VerifyPhoneNumberAction;
			DirectorySchema schema = null;
			// Only directory-backed users have a schema; others keep full edit rights below.
			if (model.Directory != null)
			{
				schema = DependencyResolver.Current.GetService<IDirectoryConnectionFactory>().GetSchemaSerializer(model.Directory).DeserializeFrom(model.Directory);
			}
			// A field mapped from the directory is owned by the directory, so it is editable only
			// when the mapping is empty.
			result.CanModifyDisplayName = schema == null || string.IsNullOrEmpty(schema.FieldMappings.DisplayName);
			result.CanModifyEmailAddress = schema == null || string.IsNullOrEmpty(schema.FieldMappings.Email);
			result.CanModifyPhone = schema == null || string.IsNullOrEmpty(schema.FieldMappings.Phone);
			// see if we are NOT an admin, and adjust accordingly
			if (!ClaimsPrincipal.Current.HasPermission(new AdministerUsersPermission()))
			{
				// get the policy
				IUserPolicy policy = (model as IUser).GetAppliedPolicy<IUserPolicy>(identityConfig);
				result.CanModifyDisplayName = result.CanModifyDisplayName && policy.CanModifyDisplayName;
				result.CanModifyEmailAddress = result.CanModifyEmailAddress && policy.CanModifyEmailAddress;
				result.CanModifyPhone = result.CanModifyPhone && policy.CanModifyPhone;
			}
			// Changing an existing address requires verification to be on and the current one to
			// be confirmed; e.g. an unconfirmed email with Required verification still yields
			// false.
			result.CanChangeEmailAddress = result.EmailVerifyAction != VerifyActionType.Disabled && result.CanModifyEmailAddress && result.EmailConfirmed;
			result.CanChangePhone = result.PhoneVerifyAction != VerifyActionType.Disabled && result.CanModifyPhone && result.PhoneConfirmed;
			return result;
		}
		#endregion
		#region Construction
		/// <summary>
		/// constructor
		/// </summary>
		public VMAccount_Detail_General()
			: base(true)
		{
			IdMap = ModelMap(m => m.Id);
			UserNameMap = ModelMap(m => m.UserName);
			DisplayNameMap = ModelMap(m => m.DisplayName);
			EmailMap = ModelMap(m => m.Email);
			EmailConfirmedMap = ModelMap(m => m.Info.EmailConfirmed);
			PhoneMap = ModelMap(m => m.Phone);
			PhoneConfirmedMap = ModelMap(m => m.Info.PhoneConfirmed);
		}
		#endregion
	}
}
