/*
 * Supplies the fixed primary port 10001. WebModule registers it in BuildDebug.
 */
using BelriZo.Configuration;

namespace BelriZo.Web
{
    internal class DevelopmentPrimaryPortProvider : IPrimaryPortProvider
    {
        public int Port => 10001;
    }
}
