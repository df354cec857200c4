/*
 * Password reset service that sends the reset message as a templated email. The base class hands
 * the user, token and expiry to SendMessage. SendMessage wraps them in a drop of type TDrop and
 * runs the email template processor with the TTemplateData type over that one drop. Token lifespan
 * comes from the MVC configuration built in the constructor.
 */
using System;
using System.Security.Principal;
using System.Web.Mvc;
using BeltaTor.Model;
using BeltaTor.Security;
using BeltaTor.Validation;
using Pleasant.Logging;
using Prisavo.Processing;
using Prisavo.Templating;
using BeltaTor.DirectoryServices;
using BeltaTor.Owin;
using Microsoft.Owin.Security.DataProtection;

namespace BeltaTor.Mvc.Security
{
    public class PasswordResetService<TDrop, TTemplateData> : PasswordResetServiceBase<IUser> where TDrop : PasswordResetInfo, new() where TTemplateData : SimpleTemplateData<TDrop>
    {
        protected IIdentityMvcConfiguration MvcConfiguration { get; private set; }
        protected UrlHelper UrlHelper { get; private set; }
        protected EmailTemplateProcessor EmailTemplateProcessor { get; private set; }

        /// <summary>
        /// The data protector reaches the base class only wrapped in a
        /// DataProtectorSecurityTokenProvider, which serves as its token provider.
        /// </summary>
        public PasswordResetService(IIdentityConfigurationSource configurationSource,
                                    IPasswordValidation passwordValidation,
                                    IUserLocator<IUser> userLocator,
                                    IDataProtector dataProtector,
                                    IDirectoryConnectionFactory directoryConnectionFactory,
                                    IIdentityMvcConfigurationSource mvcConfigurationSource,
                                    UrlHelper urlHelper,
                                    EmailTemplateProcessor emailTemplateProcessor)
            : base(configurationSource, passwordValidation, userLocator, directoryConnectionFactory, new DataProtectorSecurityTokenProvider(dataProtector))
        {
            if (mvcConfigurationSource == null) throw new ArgumentNullException("mvcConfigurationSource");
            if (urlHelper == null) throw new ArgumentNullException("urlHelper");
            if (emailTemplateProcessor == null) throw new ArgumentNullException("emailTemplateProcessor");

            // Built once here, so Lifespan keeps returning the values read at construction.
            MvcConfiguration = mvcConfigurationSource.Build();
            UrlHelper = urlHelper;
            EmailTemplateProcessor = emailTemplateProcessor;
        }

        protected override void SendMessage(IUser user, string token, DateTimeOffset? expiry)
        {
            var drop = PasswordResetInfo.CreateDrop<TDrop>(user, token, expiry, UrlHelper);
            
            // The recipient address is written at trace level.
            LogManager.GetCurrentClassLogger().TraceFormat("Sending reset email to {0}", drop.Email);

            // The processor receives the layout and data types as assembly-qualified names rather
            // than Type objects.
            var processorParams = new TemplateProcessorParameters()
            {
                TemplateLayoutType = typeof(EmailTemplateLayout).AssemblyQualifiedName,
                TemplateDataType = typeof(TTemplateData).AssemblyQualifiedName
            };

            // The data source factory wraps just this one drop, so the template runs over a single
            // item.
            EmailTemplateProcessor.Execute(processorParams, new SimpleEnumerableDataSourceFactory<TDrop>(drop));
        }

        protected override TimeSpan Lifespan
        {
            get
            {
                return MvcConfiguration.PasswordResetLifespan;
            }
        }
    }
}
