/*
 * Supplies the account read from the SmtpClientConfig section of the app config, which is null
 * when that section is absent.
 */
namespace Pleasant.Net.Mail.Smtp {
    public class AppPrimarySmtpAccountSource : IPrimarySmtpAccountSource {
        public ISmtpAccount Get() {
            return SmtpClientConfig.Configuration;
        }
    }
}
