using System;
using System.Net.Mail;
using Castle.ActiveRecord;
using MelveTec;
using SelviTia.Support;

namespace Pleasant.Net.Mail.Logging
{
    /// <summary>
    /// Type for all Model classes.
    /// </summary>
    [ActiveRecord(Lazy=true)]
    public class MailMessageLog : MailMessageLogBase
    {
        /// <summary>
        /// Lazy loading makes NHibernate proxy this class, which is why the base members are
        /// virtual.
        /// </summary>
        public MailMessageLog()
        {
        }
    }
}
