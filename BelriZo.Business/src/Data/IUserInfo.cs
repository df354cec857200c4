/*
 * Declares per-user account and sign-in state. It holds the access and security stamps, the
 * password hash, lockout state, confirmation flags, two-factor settings, external login and claims
 * data, and the unique id the user has in its directory.
 */
using System;
using BelriZo.Business.Reports.AccessReport;
using Pleasant.Core;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;

namespace BelriZo.Business.Data
{
	public interface IUserInfo : BeltaTor.Model.IUserInfo, System.ComponentModel.INotifyPropertyChanged
	{
		string AccessStamp { get; set; }
		string AdditionalClaimsData { get; set; }
		bool Disabled { get; set; }
		bool EmailConfirmed { get; set; }
		string ExternalLoginData { get; set; }
		/// <summary>
		/// LockoutEndDate is nullable, so a user can have no lockout end. LockoutFailureCount is
		/// kept as a separate counter.
		/// </summary>
		DateTimeOffset? LockoutEndDate { get; set; }
		int LockoutFailureCount { get; set; }
		string PasswordHash { get; set; }
		bool PhoneConfirmed { get; set; }
		bool RegistrationConfirmed { get; set; }
		bool RequiresPasswordChange { get; set; }
		string SecurityStamp { get; set; }
		string TwoFactorConfigurationData { get; set; }
		string TwoFactorDefaultProvider { get; set; }
		string UniqueDirectoryId { get; set; }
	}
}
