/*
 * Adds a static Config property that loads the single stored ISmtpConfig record and returns it as
 * client settings.
 */
using MelveTec;
using System;
using Castle.ActiveRecord;
using SelviTia.Support;

namespace Pleasant.Net.Mail.Smtp
{
    /// <summary>
    /// Type for all Model classes.
    /// </summary>
    [ActiveRecord(Lazy=true)]
    public class SmtpConfig : SmtpConfigBase
    {
        public static ISmtpClientConfig Config
        {
            get
            {
                // Each read opens and disposes its own repository, so nothing is cached between
                // reads.
                using (var repo = new DataRepository())
                    return (ISmtpClientConfig)repo.SingleOrDefault<ISmtpConfig>();
            }
        }
    }
}
