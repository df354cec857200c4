namespace BeltaTor.Mvc.Security
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Pleasant.Extensions;
	using Pleasant.Logging;
	using Pleasant.Processing;
	using Pleasant.Templating;
	using Pleasant.EnvironmentInfo;

	/// <summary>
	/// Lockout notification service sends email notifications.
	/// </summary>
	/// <typeparam name="TDrop">notification model</typeparam>
	/// <typeparam name="TTemplateData">notification template data</typeparam>
	public class LockoutNotificationService<TDrop, TTemplateData> : BeltaTor.Security.ILockoutNotificationService
		where TDrop : LockoutNotificationInfo, new()
		where TTemplateData : SimpleTemplateData<TDrop>
	{
		/// <summary>
		/// Gets the email template processor.
		/// </summary>
		protected EmailTemplateProcessor EmailTemplateProcessor { get; private set; }

		/// <summary>
		/// Gets the primary assembly provider.
		/// </summary>
		protected IPrimaryAssemblyProvider PrimaryAssemblyProvider { get; private set; }
		
		/// <summary>
		/// Gets the logging service.
		/// </summary>
		protected BeltaTor.Security.LoggingLockoutNotificationService LoggingService { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="LockoutNotificationService&lt;TDrop, TTemplateData&gt;"/> class.
		/// </summary>
		/// <param name="emailTemplateProcessor">The email template processor.</param>
		/// <param name="primaryAssemblyProvider">The primary assembly provider.</param>
		/// <param name="loggerName">Name of the logger.</param>
		/// <exception cref="System.ArgumentNullException">
		/// emailTemplateProcessor
		/// or
		/// primaryAssemblyProvider
		/// </exception>
		public LockoutNotificationService(EmailTemplateProcessor emailTemplateProcessor, IPrimaryAssemblyProvider primaryAssemblyProvider, string loggerName = null)
		{
			// Both collaborators are required up front so a missing one fails at construction
			// rather than when a lockout first occurs.
			if (emailTemplateProcessor == null) throw new ArgumentNullException("emailTemplateProcessor");
			if (primaryAssemblyProvider == null) throw new ArgumentNullException("primaryAssemblyProvider");

			this.PrimaryAssemblyProvider = primaryAssemblyProvider;
			this.EmailTemplateProcessor = emailTemplateProcessor;
			// The logging notifier is always built here, so every lockout is logged whether or not
			// an email can be sent.
			this.LoggingService = new BeltaTor.Security.LoggingLockoutNotificationService(loggerName);
		}

		/// <summary>
		/// Sends the lockout notification for the locked-out user with the configured templated email service.
		/// </summary>
		/// <param name="lockedOutUser">Locked-out user.</param>
		/// <param name="recipients">Lockout notification recipients.</param>
		/// <exception cref="System.ArgumentNullException">
		/// lockedOutUser
		/// or
		/// recipients
		/// </exception>
		public void SendNotification(BeltaTor.Model.IUser lockedOutUser, IEnumerable<BeltaTor.Model.IUser> recipients)
		{
			// Null arguments throw before anything is logged or sent; failures inside the send
			// path below are swallowed instead.
			if (lockedOutUser == null) throw new ArgumentNullException("lockedOutUser");
			if (recipients == null) throw new ArgumentNullException("recipients");

			// don't defer this enumeration, return a list
			recipients = recipients.ToList();

			// first do the logging service notification
			this.LoggingService.SendNotification(lockedOutUser, recipients);

			// Everything from here on is caught and logged, so a template or mail failure never
			// propagates to the lockout handling that called this.
			try
			{
				// The drop builder reads the recipient list, which is already materialized so it
				// sees the same users the logging service saw.
				TDrop notificationInfo = LockoutNotificationInfo.CreateDrop<TDrop>(lockedOutUser, recipients, PrimaryAssemblyProvider);

				// An empty recipient address means nobody to notify; this is logged as an error
				// and the method returns without invoking the template processor.
				if (string.IsNullOrEmpty(notificationInfo.Email))
				{
					LogManager.GetCurrentClassLogger().Error("No emails configured for lockout notification");
					return;
				}
				else
				{
					LogManager.GetCurrentClassLogger().TraceFormat("Sending lockout notification email to {0} for user {1}", notificationInfo.Email, notificationInfo.UserName);
				}

				// The layout and data types are passed by assembly-qualified name, so renaming or
				// moving TTemplateData changes which stored template is looked up.
				TemplateProcessorParameters parameters = new TemplateProcessorParameters()
				{
					TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
					TemplateDataType = typeof(TTemplateData).SimpleAssemblyQualifiedName()
				};

				// One drop is supplied, so the processor renders a single email whose To list
				// comes from the drop's Email value.
				this.EmailTemplateProcessor.Execute(parameters, new SimpleEnumerableDataSourceFactory<TDrop>(notificationInfo));
			}
			catch (Exception ex)
			{
				// no need to raise the condition, we've logged it.
				Log.Error("Unable to send lockout notification email(s)", ex);
			}
		}

		/// <summary>
		/// The static logger is used only in the catch block; the calls above fetch the class
		/// logger on each call.
		/// </summary>
		static readonly ILog Log = LogManager.GetCurrentClassLogger();
	}

	/// <summary>
	/// Lockout notification template data.
	/// </summary>
	public class LockoutNotificationTemplateData : SimpleTemplateData<LockoutNotificationInfo>
	{
		/// <summary>
		/// Gets the template data name.
		/// </summary>
		/// <value>Lockout Notification.</value>
		public override string Name
		{
			get { return "Lockout Notification"; }
		}

		/// <summary>
		/// Gets the template data description.
		/// </summary>
		/// <value>Lockout notification alert email</value>
		public override string Description
		{
			get { return "Lockout notification alert email"; }
		}

		/// <summary>
		/// Gets default content for the specified part.
		/// </summary>
		/// <param name="contentPart"></param>
		/// <returns></returns>
		/// <remarks>The original content is captured on initial build.</remarks>
		public override string DefaultContent(ITemplatePart contentPart)
		{
			// Each known email part gets built-in content; any other part type falls through to
			// null, meaning no default.
			if (contentPart is EmailToListContentPart)
			{
				return "{{Email}}";
			}
			else if (contentPart is SubjectContentPart)
			{
				return "User Locked Out";
			}
			else if (contentPart is EmailTextBodyContentPart)
			{
				// The text and HTML bodies use the same placeholders, so a field added to one
				// should be added to the other.
				return "The user {{UserName}} has been locked out of {{SiteName}} at {{StartTime}} after {{Failures}} failed login attempts.\r\n{{ExpirationInfo}}\r\n";
			}
			else if (contentPart is EmailHtmlBodyContentPart)
			{
				return "<p>The user {{UserName}} has been locked out of {{SiteName}} at {{StartTime}} after {{Failures}} failed login attempts.</p>\r\n<p>{{ExpirationInfo}}</p>\r\n";
			}
			// default or unknown content
			return null;
		}
	}

}
