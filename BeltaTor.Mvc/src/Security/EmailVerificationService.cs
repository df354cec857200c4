using System;
using BeltaTor.Model;
using BeltaTor.Owin;
using Pleasant.Processing;
using Pleasant.Templating;
using BeltaTor.Security;
using BeltaTor.Validation;
using Microsoft.Owin.Security.DataProtection;
using IDataProtector = Microsoft.Owin.Security.DataProtection.IDataProtector;
using System.Web.Mvc;
using Pleasant.Logging;
using Pleasant.Extensions;

namespace BeltaTor.Mvc.Security
{
  /// <summary>
  /// A service that provides easy email verification for a particular site.
  /// </summary>
  /// <typeparam name="TDrop">The type of drop to pass to the template processor.</typeparam>
  /// <typeparam name="TTemplateData">The template data type to use.</typeparam>
  public class EmailVerificationService<TDrop, TTemplateData>
    : EmailVerificationServiceBase<IUser>
    where TDrop : EmailVerificationInfo, new()
    where TTemplateData : SimpleTemplateData<TDrop>
  {
    /// <inheritdoc/>
    public EmailVerificationService(
      IIdentityConfigurationSource configurationSource,
      IEmailValidation emailValidation,
      IDataProtector dataProtector,
      IIdentityMvcConfigurationSource mvcConfigurationSource,
      UrlHelper urlHelper,
      EmailTemplateProcessor emailTemplateProcessor)
      : base(configurationSource, emailValidation, new DataProtectorSecurityTokenProvider(dataProtector))
    {
      // The configuration is built once here; later changes to the source do not affect this
      // instance.
      this.MvcConfiguration = mvcConfigurationSource.Build();
      this.UrlHelper = urlHelper;
      this.EmailTemplateProcessor = emailTemplateProcessor;
    }

    /// <summary>
    /// Gets the Identity MVC configuration.
    /// </summary>
    protected IIdentityMvcConfiguration MvcConfiguration { get; private set; }

    /// <summary>
    /// Gets the URL helper used to generate verification URLs based
    /// on the verification token.
    /// </summary>
    protected UrlHelper UrlHelper { get; private set; }

    /// <summary>
    /// Gets the email template processor to use.
    /// </summary>
    protected EmailTemplateProcessor EmailTemplateProcessor { get; private set; }

    /// <inheritdoc/>
    protected override void SendMessage(
      IUser user,
      string email,
      string token,
      DateTimeOffset? expiry)
    {
      // Every send creates a new drop with the URL already built for this token and email.
      var drop = EmailVerificationInfo.CreateDrop<TDrop>(
        user,
        email,
        token,
        expiry,
        this.UrlHelper);

      // Only the address is logged, never the token.
      LogManager.GetCurrentClassLogger().TraceFormat(
        "Sending confirmation email to {0}",
        drop.Email);

      // Types are passed by assembly-qualified name so the processor can load the layout and the
      // TTemplateData type by name.
      TemplateProcessorParameters parameters
        = new TemplateProcessorParameters()
        {
          TemplateLayoutType = typeof(EmailTemplateLayout).SimpleAssemblyQualifiedName(),
          TemplateDataType = typeof(TTemplateData).SimpleAssemblyQualifiedName()
        };

      // The data source holds just this one drop, so exactly one message is produced per call.
      this.EmailTemplateProcessor.Execute(
        parameters,
        new SimpleEnumerableDataSourceFactory<TDrop>(drop));
    }

    /// <inheritdoc/>
    protected override TimeSpan? Lifespan
    {
      // A null lifespan comes straight from configuration, and Expires in the template may then be
      // empty.
      get { return this.MvcConfiguration.EmailVerificationLifespan; }
    }
  }
}
