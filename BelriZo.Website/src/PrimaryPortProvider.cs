using System.Configuration;
using BelriZo.Configuration;

namespace BelriZo.Website
{
    /// <summary>
    /// The port the site answers on, from its appSetting PrimaryPort (the embedded web server's port).
    /// </summary>
    public class PrimaryPortProvider : IPrimaryPortProvider
    {
        public int Port
        {
            get { return int.Parse(ConfigurationManager.AppSettings["PrimaryPort"]); }
        }
    }
}
