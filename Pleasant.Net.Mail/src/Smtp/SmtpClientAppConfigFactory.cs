/*
 * Supplies the settings held in SmtpClientConfig.Config to clients.
 */
namespace Pleasant.Net.Mail.Smtp
{
    public class SmtpClientAppConfigFactory : ISmtpClientConfigFactory
    {
        public ISmtpClientConfig Build()
        {
            return SmtpClientConfig.Config;
        }
    }
}
