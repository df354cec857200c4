/*
 * Binds the syslog forwarding form: host, port, facility and enabled flag, each marked required.
 * The constructor supplies the default port and facility.
 */
using System;
using System.ComponentModel.DataAnnotations;
using BelriZo.Localization;
using SyslogNet.Client;

namespace BelriZo.Website.Areas.Admin.Models
{
    public class VMSyslog
    {
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "HostName"), Required]
        public string Host { get; set; }

        /// <summary>
        /// The Range bound matches the Int16 type, so the accepted port range is 0 to 32767.
        /// </summary>
        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Port"), Required, Range(0, Int16.MaxValue)]
        public Int16 Port { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Facility"), Required]
        public Facility Facility { get; set; }

        [Display(ResourceType = typeof(BelriZo_Website_Resources), Name = "Enabled"), Required]
        public bool Enabled { get; set; }

        public VMSyslog()
        {
            Port = 514; // IANA default port
            Facility = Facility.LocalUse7; // 23
        }
    }

}
