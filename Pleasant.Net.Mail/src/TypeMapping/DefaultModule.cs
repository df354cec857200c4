using CommonServiceLocator;
using Pleasant.DependencyInjection;
using Pleasant.Net.Mail.EmailNormalization;
using Pleasant.Net.Mail.Smtp;

namespace Pleasant.Net.Mail.TypeMapping
{
    /// <summary>
    /// Installs the default mailing bindings into the type mappings collection.
    /// </summary>
    public class DefaultModule : ITypeMappingModule
    {
        /// <inheritdoc cref="ITypeMappingModule.Level"/>
        public TypeMappingModuleLevel Level
        {
            get
            {
                return new DefaultModuleLevel();
            }
        }

        /// <inheritdoc cref="ITypeMappingModule.Build"/>
        public void Build(TypeMappingCollection typeMappings)
        {
            // If you've hit this library there is a good chance you're going to send mail...
            typeMappings.Register<IPrimaryMailSender, SmtpMailSender>();

            // These sub pieces may require specialization, however.
            typeMappings.Register<IPrimarySmtpAccountSource, AppPrimarySmtpAccountSource>();
            typeMappings.Register<ISmtpAccountValidator, SmtpAccountValidator>();
            typeMappings.Register<ISmtpAccountTester, SmtpAccountTester>();
            typeMappings.Register<ISmtpMessageLogger, DefaultSmtpMessageLogger>();

            // Sure, we could normalize email addresses too!
            typeMappings.Register<IEmailNormalizer, EmailNormalizer>();
            // EmailNormalizer requires exactly one normalizer answering Generic for a domain. Of
            // these two, only DefaultMailboxNormalizer does.
            typeMappings.Register<IMailboxNormalizer, DefaultMailboxNormalizer>();
            typeMappings.Register<IMailboxNormalizer, GmailMailboxNormalizer>();
            typeMappings.Register<IDomainNormalizer, DefaultDomainNormalizer>();
            // This maps googlemail.com onto gmail.com, so GmailMailboxNormalizer handles both.
            typeMappings.Register<IDomainAliasProvider, GmailDomainAliasProvider>();
        }

        /// <inheritdoc cref="ITypeMappingModule.BuildDebug"/>
        public void BuildDebug(TypeMappingCollection typeMappings)
        {
            // The debug account is disabled, so the validator accepts it without checking host,
            // port or credentials.
            typeMappings.Register<IPrimarySmtpAccountSource>(x => new SmtpAccount
            {
                Enabled = false,
                Host = "smtp.gmail.com",
                Port = 587,
                UseSsl = true,
                Username = "Debugging - Sending Disabled",
                Password = "disabled",
                From = "test@mailer.example"
            });
        }
    }
}
