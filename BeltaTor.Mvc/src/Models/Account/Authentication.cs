using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using Pleasant.Extensions;
using BeltaTor.Model;
using Microsoft.Owin.Security;
using BeltaTor.Mvc.Localization;
using Pleasant.Web.Mvc.ViewModel;
using System.Linq.Expressions;

namespace BeltaTor.Mvc.Models.Account
{
	/// <summary>
	/// Authentication
	/// </summary>
	[ReadOnly(true)]
	public class VMAccount_Detail_Authentication : VMBase<VMAccount_Detail_Authentication, IUser>
	{
		private ModelMap IdMap;
		private ModelMap HasLocalPasswordMap;
		#region Properties
		#region General
		/// <summary>
		/// Gets or sets whether the account has a local password.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "LocalPassword")]
		public bool HasLocalPassword { get; set; }
		/// <summary>
		/// Gets or sets whether the password for the account can be changed in a directory.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "DirectoryPassword")]
		public bool CanSetDirectoryPassword { get; set; }
		/// <summary>
		/// Gets or sets the external authentication providers for the account.
		/// </summary>
		[Display(ResourceType = typeof(BeltaTor_Mvc_Resources), Name = "ExternalLogins")]
		public IEnumerable<VMAccount_ExternalLoginDescription> ExternalLogins { get; set; } 
		#endregion
		#endregion
		#region Methods
		/// <summary>
		/// Builds a view model from the account.
		/// </summary>
		/// <param name="model">account</param>
		/// <param name="identityConfig">identity configuration</param>
		/// <returns></returns>
		public static VMAccount_Detail_Authentication FromModel(IUser model, IIdentityConfiguration identityConfig)
		{
			// Base mapping runs first; the directory flag is layered on top because it needs both
			// global config and the user's directory.
			VMAccount_Detail_Authentication result = FromModel(model);
			// Password changes in a directory need the global switch and a directory that permits
			// them; a user with no directory is always false.
			result.CanSetDirectoryPassword = identityConfig.AllowDirectoryUserPasswordChanges && model.Directory != null && model.Directory.AllowPasswordChanges;
			return result;
		}
		/// <summary>
		/// Does special mapping from the model,
		/// </summary>
		/// <param name="model">source model</param>
		/// <param name="displayFieldsOnly">whether only display fields should be mapped</param>
		protected override void DoSpecialLoadFromModel(IUser model, bool displayFieldsOnly)
		{
			// Lists every external provider registered in the OWIN pipeline, marking each as
			// linked when the user has a login with the same provider name. Requires a live
			// HttpContext.
			ExternalLogins =
				Microsoft.Owin.Security.AuthenticationManagerExtensions.GetExternalAuthenticationTypes(
				HttpContext.Current.GetOwinContext().Authentication)
				.Select(
					x =>
					{
						// Caption repeats the authentication type, so the raw provider name is
						// what the user sees.
						return new VMAccount_ExternalLoginDescription()
						{
							Provider = x.AuthenticationType,
							Caption = x.AuthenticationType,
							IsLinked = model.GetExternalLogins().Any(l => l.Provider == x.AuthenticationType)
						};
					}).ToList();
		}
		#endregion
		#region Construction
		/// <summary>
		/// constructor
		/// </summary>
		public VMAccount_Detail_Authentication()
			: base(true)
		{
			IdMap = ModelMap(m => m.Id);
			// The local-password flag is computed from the model rather than stored on it.
			HasLocalPasswordMap = ModelMap(m => m.HasLocalPassword());
		}
		#endregion
	}

	/// <summary>
	/// External login info
	/// </summary>
	[ReadOnly(true)]
	public class VMAccount_ExternalLoginDescription
	{
		/// <summary>
		/// Gets or sets the external login provider
		/// </summary>
		public string Provider { get; set; }
		/// <summary>
		/// Gets or sets the display name of the external login provider
		/// </summary>
		public string Caption { get; set; }
		/// <summary>
		/// Gets or sets whether the account is linked to the external login provider
		/// </summary>
		public bool IsLinked { get; set; }
	}
}
