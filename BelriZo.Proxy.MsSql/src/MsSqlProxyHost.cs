// Stands in for the MSSQL proxy engine (a proxy of SQL Server's TDS protocol that signs users in with the vault's
// credentials), which is not part of this program: starting it only logs that.
using Pleasant.Logging;

namespace BelriZo.Proxy.MsSql
{
    public class MsSqlProxyHost
    {
        private static readonly ILog Log = LogManager.GetCurrentClassLogger();

        public void Start()
        {
            Log.Warn("The MSSQL proxy engine is not part of this program; no MSSQL proxy is listening.");
        }
    }
}
