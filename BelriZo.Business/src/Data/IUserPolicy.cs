/*
 * Declares a user policy record. It sets which profile fields a user may edit, lockout rules and
 * alerts, login and OAuth token timeouts, password composition limits and two-factor rules. It
 * also holds IP filtering rules with a default action and a link to a challenge policy. Besides
 * the shared record bases, it implements IAuditNamed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BeltaTor;
using BelriZo.Business.Reports.AccessReport;
using BelriZo.Licensing;
using Pleasant.Core;
using BeltaTor.DirectoryServices;
using BeltaTor.Model;
using Pleasant.Logging;
using Pleasant.Templating;
using SelviTia.Support;
using SelviTia.Support.Wpf;
using MelveTec;
using Pleasant.VirtualFileSystem;

namespace BelriZo.Business.Data
{
	public interface IUserPolicy : IModellerRecordBase, Pleasant.Processing.IModellerRecordBase, Pleasant.Templating.IModellerRecordBase, Pleasant.VirtualFileSystem.IModellerRecordBase, BeltaTor.Model.IUserPolicy, BeltaTor.Model.IModellerRecordBase, MelveTec.IModellerRecordBase, System.ComponentModel.INotifyPropertyChanged, IAuditNamed
	{
		Guid Id { get; set; }
		DateTimeOffset? RecordCreatedAt { get; set; }
		DateTimeOffset? RecordModifiedAt { get; set; }
		int RecordVersion { get; set; }
		bool CanModifyDisplayName { get; set; }
		bool CanModifyEmailAddress { get; set; }
		bool CanModifyPhone { get; set; }
		bool LockoutAlertEnabled { get; set; }
		/// <summary>
		/// LockoutDuration is nullable, so a policy can leave the lockout length unset.
		/// LockoutEnabled and LockoutMaxFailures are separate fields, so a failure limit can be
		/// stored while lockout is switched off.
		/// </summary>
		TimeSpan? LockoutDuration { get; set; }
		bool LockoutEnabled { get; set; }
		int LockoutMaxFailures { get; set; }
		/// <summary>
		/// The login and OAuth token timeouts are plain TimeSpan values, so each policy must carry
		/// a value for both.
		/// </summary>
		TimeSpan LoginTimeout { get; set; }
		string Name { get; set; }
		TimeSpan OAuthTokenTimeout { get; set; }
		/// <summary>
		/// PasswordMaxLength is the only nullable password limit, so the maximum can be left unset
		/// while each minimum is always an int.
		/// </summary>
		int? PasswordMaxLength { get; set; }
		int PasswordMinDigits { get; set; }
		int PasswordMinLength { get; set; }
		int PasswordMinLower { get; set; }
		int PasswordMinSpecial { get; set; }
		int PasswordMinUpper { get; set; }
		/// <summary>
		/// PasswordMinVariety sits beside the per-class minimums for digits, lower case, upper case
		/// and special characters. These ints are not checked against each other here; for example,
		/// a minimum length of 4 with 3 digits and 3 upper-case letters can be stored as is.
		/// </summary>
		int PasswordMinVariety { get; set; }
		bool TwoFactorAllowRemember { get; set; }
		string TwoFactorConfigurationData { get; set; }
		bool TwoFactorRequired { get; set; }
		/// <summary>
		/// Whether a locked-out user is told by e-mail; what a client address matching no IP filter gets; the IP filters.
		/// </summary>
		bool LockoutUserAlertEnabled { get; set; }
		IpFilteringAction DefaultAction { get; set; }
		IObservableList<IIpFilteringPolicy> IpFilteringPolicies { get; }
		/// <summary>
		/// The new modifier retypes the inherited ChallengePolicy member as the data-layer
		/// IChallengePolicy; SetChallengePolicy is its setter with options.
		/// </summary>
		new IChallengePolicy ChallengePolicy { get; set; }

		void SetChallengePolicy(IChallengePolicy value, SetOptions options);
	}
}
