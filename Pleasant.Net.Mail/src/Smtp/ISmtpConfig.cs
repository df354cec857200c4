/*
 * Record holding the same SMTP settings as ISmtpClientConfig, but writable, on top of the Smtp
 * record base's identity, timestamps and version.
 */
using System;
using MelveTec;
using Castle.ActiveRecord;

namespace Pleasant.Net.Mail.Smtp
{
    public interface ISmtpConfig : IModellerRecordBase
    {
        #region Primitive Properties
        Boolean Enabled {get; set;}
        Boolean EnableSsl {get; set;}
        String From {get; set;}
        String Host {get; set;}
        String Password {get; set;}
        Int32? Port {get; set;}
        String Username {get; set;}
        #endregion
    }
}
