/*
 * Builds an identity configuration by merging four settings fixed at construction (user limit,
 * email and directory support, directory password changes) with the roles, default policy,
 * confirmation and remember-me options read from the stored user options on each Build call.
 */
using MelveTec;
using BeltaTor.Model;
using System.Linq;

namespace BeltaTor
{
	public class DefaultIdentityConfigurationSource : IIdentityConfigurationSource
	{
		private readonly int? _maxUserLimit;

		private readonly EmailSupportStatus _emailSupportStatus;

		private readonly DirectorySupportStatus _directorySupportStatus;

		private readonly bool _allowDirectoryUserPasswordChanges;

		public DefaultIdentityConfigurationSource(int? maxUserLimit = default(int?), EmailSupportStatus emailSupportStatus = EmailSupportStatus.NotRequired, DirectorySupportStatus directorySupportStatus = DirectorySupportStatus.Enabled, bool allowDirectoryUserPasswordChanges = true)
		{
			this._maxUserLimit = maxUserLimit;
			this._emailSupportStatus = emailSupportStatus;
			this._directorySupportStatus = directorySupportStatus;
			this._allowDirectoryUserPasswordChanges = allowDirectoryUserPasswordChanges;
		}

		public IIdentityConfiguration Build()
		{
			// UserOptions.GetInstance is read inside this scope, so the options come from the
			// repository source the scope sets up; a new configuration object is built on every
			// call.
			using (new DataScope(RepoSource.Inherit<IUserOptions>()))
			{
				IUserOptions instance = UserOptions.GetInstance();
				return new IdentityConfiguration(instance.InitialRoles.ToList<IRole>(), instance.DefaultPolicy, this._maxUserLimit, this._emailSupportStatus, instance.EmailConfirmationRequired, instance.ManualConfirmationRequired, this._directorySupportStatus, this._allowDirectoryUserPasswordChanges, instance.AllowRememberMe);
			}
		}
	}
}
