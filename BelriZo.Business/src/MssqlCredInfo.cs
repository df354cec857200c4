/*
 * Plain settable holder for a username, password, server and port.
 */
namespace BelriZo.Business
{
    public class MssqlCredInfo
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Server { get; set; }
        public int Port { get; set; }
    }
}
