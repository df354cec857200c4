/*
 * Supplies the primary SMTP account from the single ISmtpConfig row in the database, copying its
 * fields onto a new SmtpAccount.
 */
using System.Linq;
using Pleasant;
using Pleasant.Licensing;
using Pleasant.Net.Mail.Smtp;
using BelriZo.Business.Data;
using SyslogNet.Client.Transport;
using BelriZo.Licensing;
using MelveTec;

namespace BelriZo.Business.Data
{
    public class OldDbSmtpAccountSource : IPrimarySmtpAccountSource
    {
        
        public ISmtpAccount Get()
        {
            using (DataScope ts = new DataScope())
            {
                ISmtpConfig config = ts.Repository.SingleOrDefault<ISmtpConfig>();
                if (config != null)
                {
                    // A null Port falls back to 25, the standard SMTP port.
                    return new SmtpAccount()
                    {
                        Enabled = config.Enabled,
                        From = config.From,
                        Host = config.Host,
                        Password = config.Password,
                        Port = config.Port ?? 25,
                        Username = config.Username,
                        UseSsl = config.EnableSsl
                    };
                }

                // With no config row, a default-constructed SmtpAccount is returned instead of
                // null.
                return new SmtpAccount();
            }
        }
    }
}
