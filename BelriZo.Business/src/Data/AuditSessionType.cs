/*
 * Lists the kinds of client an audited session can come from, each with a readable label in a
 * Description attribute.
 */
using System.ComponentModel;

namespace BelriZo.Business.Data
{
    public enum AuditSessionType
    {
        /// <summary>
        /// Unknown comes first, so it is value 0 and the default of an unset field of this type.
        /// </summary>
        [Description("Unknown Session Client")] Unknown,
        [Description("Internal maintenance operation")] Internal,
        [Description("Proxy Server")] Proxy,
        [Description("Proxy Server (for SSH)")] SshProxy,
        [Description("Proxy Server (for Rdp)")] RdpProxy,
        [Description("Web-based Administration")] Web,
        [Description("Web-based Reset User")] Reset,
        [Description("KeepPass for Pleasant Password Server")] KeepPass,
        [Description("REST API Access")] RestApi,
        [Description("SSO Server (for MSSQL)")] MsSqlProxy
    }
}
