/*
 * Groups one audit result's item data, IP address and change details.
 */
using System.Collections.Generic;

namespace BelriZo.Business
{
    public class AuditResultDetails
    {
        public Dictionary<string,string> ItemData { get; set; }
        public string IpAddress { get; set; }
        public AuditData Data { get; set; }
    }
}
