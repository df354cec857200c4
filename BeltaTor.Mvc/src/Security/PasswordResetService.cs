namespace BeltaTor.Mvc.Security
{
	using System;
	using System.Linq;
	using System.Web.Mvc;
	using Pleasant.Extensions;
	using BeltaTor.DirectoryServices;
	using BeltaTor.Model;
	using BeltaTor.Owin;
	using BeltaTor.Security;
	using BeltaTor.Validation;
	using Pleasant.Logging;
	using Pleasant.Processing;
	using Pleasant.Templating;
	using global::Microsoft.Owin.Security.DataProtection;
	using IDataProtector = global::Microsoft.Owin.Security.DataProtection.IDataProtector;

	/// <summary>
	/// An IPasswordResetService implementation that supports a sending email
	/// for the reset via a templated message.
	/// </summary>
	public class PasswordResetService<TDrop, TErrorDrop, TTemplateData, TErrorTemplateData>
		: PasswordResetServiceBase<IUser>
		where TDrop : PasswordResetInfo, new()
		where TErrorDrop : PasswordResetErrorInfo, new()
		where TTemplateData : SimpleTemplateData<TDrop>
		where TErrorTemplateData : SimpleTemplateData<TErrorDrop>
	{
		/// <summary>
		/// Gets the MVC configuration.
		/// </summary>
		protected IIdentityMvcConfiguration MvcConfiguration { get; private set; }

		/// <summary>
		/// Gets the URL helper.
		/// </summary>
		protected UrlHelper UrlHelper { get; private set; }

		/// <summary>
		/// Gets the email template processor.
		/// </summary>
		protected EmailTemplateProcessor EmailTemplateProcessor { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="PasswordResetService&lt;TDrop, TErrorDrop, TTemplateData, TErrorTemplateData&gt;" /> class.
		/// </summary>
		/// <param name="configurationSource">The configuration source.</param>
		/// <param name="passwordValidation">The password validation.</param>
		/// <param name="userLocator">The user locator.</param>
		/// <param name="dataProtector">The data protector.</param>
		/// <param name="directoryConnectionFactory">The directory connection factory.</param>
		/// <param name="mvcConfigurationSource">The MVC configuration source.</param>
		/// <param name="urlHelper">The URL helper.</param>
		/// <param name="emailTemplateProcessor">The email template processor.</param>
		/// <exception cref="System.ArgumentNullException">
		/// mvcConfigurationSource
		/// or
		/// urlHelper
		/// or
		/// emailTemplateProcessor
		/// </exception>
		public PasswordResetService(
			IIdentityConfigurationSource configurationSource,
			IPasswordValidation passwordValidation,
			IUserLocator<IUser> userLocator,
			IDataProtector dataProtector,
			IDirectoryConnectionFactory directoryConnectionFactory,
			IIdentityMvcConfigurationSource mvcConfigurationSource,
			UrlHelper urlHelper,
			EmailTemplateProcessor emailTemplateProcessor)
			: base(configurationSource, passwordValidation, userLocator, directoryConnectionFactory, new DataProtectorSecurityTokenProvider(dataProtector))
		{
			// Base-class arguments are validated by the base constructor; only the three
			// MVC-specific ones are checked here.
			if (mvcConfigurationSource == null) throw new ArgumentNullException("mvcConfigurationSource");
			if (urlHelper == null) throw new ArgumentNullException("urlHelper");
			if (emailTemplateProcessor == null) throw new ArgumentNullException("emailTemplateProcessor");

			// Configuration is built once per service instance, so later configuration changes
			// take effect only for new instances.
			this.MvcConfiguration = mvcConfigurationSource.Build();
			this.UrlHelper = urlHelper;
			this.EmailTemplateProcessor = emailTemplateProcessor;
		}

		/// <summary>
		/// Sends the reset message to the specified user, with the indicated token.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="token">The token.</param>
		/// <param name="expiry">The expiry.</param>
		protected override void SendMessage(IUser user, string token, DateTimeOffset? expiry)
		{
			// The drop computes the reset URL from the stored UrlHelper, so this must run while
			// that helper's request context is valid.
			TDrop dropInfo = PasswordResetInfo.CreateDrop<TDrop>(user, token, expiry, this.UrlHelper);
			
			LogManager.GetCurrentClassLogger().TraceFormat("Sending reset email to {0}", dropInfo.Email);

			TemplateProcessorParameters parameters = new TemplateProcessorParameters()
			{
				TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
				TemplateDataType = typeof(TTemplateData).SimpleAssemblyQualifiedName()
			};

			// No exception handling here, unlike the lockout service; a template or mail failure
			// propagates to the base-class caller.
			this.EmailTemplateProcessor.Execute(parameters, new SimpleEnumerableDataSourceFactory<TDrop>(dropInfo));
		}

		///<summary>
		///Sends the reset error message to the specified user, with the message.
		///</summary>
		/// <param name="user">The user.</param>
		/// <param name="message">The message.</param>
		protected override void SendErrorMessage(IUser user, string message)
		{
			// The error message is both emailed and written to the trace log below.
			TErrorDrop dropInfo = PasswordResetErrorInfo.CreateDrop<TErrorDrop>(user, message);

			LogManager.GetCurrentClassLogger().TraceFormat("Sending reset validation error email to {0}, error: {1}", user.Email, message);

			TemplateProcessorParameters parameters = new TemplateProcessorParameters()
			{
				TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
				TemplateDataType = typeof(TErrorTemplateData).SimpleAssemblyQualifiedName()
			};

			this.EmailTemplateProcessor.Execute(parameters, new SimpleEnumerableDataSourceFactory<TErrorDrop>(dropInfo));
		}

		/// <summary>
		/// Gets the lifespan of the token from configuration.
		/// </summary>
		protected override TimeSpan Lifespan
		{
			// Token lifetime comes from the MVC configuration captured at construction.
			get { return this.MvcConfiguration.PasswordResetLifespan; }
		}
	}
}
