/*
 * Sends password reset notifications and carries out resets for users found through the self-serve
 * reset business layer. SendNotification checks the email, finds the user, generates a token with
 * the inherited Purpose and Lifespan, and sends a message; each failed check ends the call
 * quietly. ResetPassword runs DoResetPassword through the business wrapper. DoResetPassword checks
 * the token and the new password, resets the password, and raises a failure event on any error.
 */
using System;
using System.Linq;
using Microsoft.Owin.Security.DataProtection;
using Pleasant.DataValidation;
using MelveTec;
using BeltaTor;
using BeltaTor.DirectoryServices;
using BeltaTor.Mvc;
using BeltaTor.Mvc.Security;
using BeltaTor.Validation;
using Pleasant.Logging;
using Pleasant.Templating;
using BelriZo.Business;
using BelriZo.Business.SelfServePasswordReset;
using BelriZo.Business.Templates;

namespace BelriZo.Website
{
	public class SecurePasswordResetService<TDrop, TErrorDrop, TTemplateData, TErrorTemplateData> : PasswordResetService<TDrop, TErrorDrop, TTemplateData, TErrorTemplateData>
		where TDrop : PasswordResetInfo, new()
		where TErrorDrop : PasswordResetErrorInfo, new()
		where TTemplateData : SimpleTemplateData<TDrop>
		where TErrorTemplateData : SimpleTemplateData<TErrorDrop>
	{
		/// <summary>
		/// Static in a generic class, so each closed generic type gets its own logger.
		/// </summary>
		private static readonly ILog Log = LogManager.GetCurrentClassLogger();

		private readonly ISelfServeResetBusinessLayer _resetBusinessLayer;
		private BusinessWrapper _businessWrapper;

		public SecurePasswordResetService(IIdentityConfigurationSource configurationSource, IPasswordValidation passwordValidation, IUserLocator<BeltaTor.Model.IUser> userLocator, IDataProtector dataProtector, IDirectoryConnectionFactory directoryConnectionFactory, IIdentityMvcConfigurationSource mvcConfigurationSource, System.Web.Mvc.UrlHelper urlHelper, SecureEmailTemplateProcesssor emailTemplateProcessor, ISelfServeResetBusinessLayer resetBusinessLayer)
			: base(configurationSource, passwordValidation, userLocator, dataProtector, directoryConnectionFactory, mvcConfigurationSource, urlHelper, emailTemplateProcessor)
		{
			_resetBusinessLayer = resetBusinessLayer;
			_businessWrapper = new BusinessWrapper();
		}

		public override void SendNotification(string email)
		{
			// A null, empty or malformed address returns before any configuration or data access.
			if (string.IsNullOrEmpty(email) || !Email.CheckEmailAddress(email))
				return;

			var config = ConfigurationSource.Build();
			using (new DataScope())
			{
				var user = _resetBusinessLayer.GetUserOrResetUserAndReset(email).User;
				// Returning without a result gives the caller the same outcome whether or not a
				// user matched.
				if (user == null)
				{
					return;
				}

				if (!ValidateUser(user, config))
				{
					return;
				}

				var token = TokenProvider.GenerateToken(user, Purpose, Lifespan);
				// The expiry is computed separately from the token; with a 24-hour Lifespan it is
				// now plus 24 hours.
				var expirationDate = DateTimeOffset.Now.Add(Lifespan);

				try
				{
					SendMessage(user, token, expirationDate);
				}
				catch (Exception ex)
				{
					// A send failure is logged, not rethrown, so the caller sees the same result
					// as a successful send.
					Log.Error("Unable to send password reset notification.", ex);
				}
			}
		}

		public override void ResetPassword(Guid userId, string token, string newPassword)
		{
            if (string.IsNullOrEmpty(token))
                throw new ArgumentNullException(nameof(token));


			_businessWrapper.DoBusinessWork(()=> DoResetPassword(userId, token, newPassword), true);
		}

		protected override BeltaTor.Model.IUser DoResetPassword(Guid userId, string token, string newPassword)
		{
			try
			{
				/* --- Fetch Data --- */
				var data = _resetBusinessLayer.GetUserOrResetUser(userId);
				// The token is checked before the password rules, so a bad token fails even when
				// the password is acceptable.
				ValidateToken(data, token);
				var passwordErrors = PasswordValidation.Validate(data, newPassword, ConfigurationSource.Build());
				// All password errors are thrown together as one exception, which the catch below
				// also reports.
				if (passwordErrors.Any())
					throw new IdentityValidationException(passwordErrors);
				var dataContext = new BelriZoDataContext(data.Id, data.UserName, "0.0.0.0", Guid.NewGuid().ToString(), BelriZo.Business.Data.AuditSessionType.Reset);

				/* --- Reset Password --- */
				// Reset the password
				_resetBusinessLayer.ResetUserPassword(dataContext, data.DirectoryQualifiedName(), newPassword);

				return data;
			}
			catch (Exception)
			{
				// Every exception, including validation errors, raises the failure event with the
				// current principal and is then rethrown unchanged.
				Pleasant.Events.Domain.DomainEvents.Raise(new BeltaTor.Events.Security.PasswordResetFailedEvent(System.Security.Claims.ClaimsPrincipal.Current, userId));
				throw;
			}
		}
	}
}
