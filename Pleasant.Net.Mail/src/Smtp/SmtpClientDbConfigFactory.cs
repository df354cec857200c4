/*
 * Supplies the SMTP settings stored in the database, through SmtpConfig.Config.
 */
namespace Pleasant.Net.Mail.Smtp
{
    public class SmtpClientDbConfigFactory : ISmtpClientConfigFactory
    {
        public ISmtpClientConfig Build()
        {
            return SmtpConfig.Config;
        }
    }
}
