/*
 * Carries SMTP settings between the ISmtpConfig data model and business code. FromDataModel copies
 * a model into a new instance, and CopyToDataModel writes the values back onto an existing model.
 */
using BelriZo.Business.Data;
using System;

namespace BelriZo.Business
{
    public class SmtpConfig
    {
        public Guid Id { get; set; }
        public bool Enabled { get; set; }
        public bool EnableSsl { get; set; }
        public string From { get; set; }
        public string Host { get; set; }
        public string Password { get; set; }
        public int? Port { get; set; }
        public string Username { get; set; }

        /// <summary>
        /// A null model yields null rather than an empty configuration, so callers must handle the
        /// missing case. Otherwise every field, including Id, is copied.
        /// </summary>
        public static SmtpConfig FromDataModel(ISmtpConfig model)
        {
            if (model == null)
                return null;

            return new SmtpConfig()
            {
                Id = model.Id,
                Enabled = model.Enabled,
                EnableSsl = model.EnableSsl,
                From = model.From,
                Host = model.Host,
                Password = model.Password,
                Port = model.Port,
                Username = model.Username
            };
        }

        /// <summary>
        /// Copies every setting except Id, so the target model keeps its own identity and only its
        /// values change.
        /// </summary>
        internal void CopyToDataModel(MelveTec.DataScope scope, ISmtpConfig model)
        {
            model.Enabled = Enabled;
            model.EnableSsl = EnableSsl;
            model.From = From;
            model.Host = Host;
            model.Password = Password;
            model.Port = Port;
            model.Username = Username;
        }
    }
}
