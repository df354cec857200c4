/*
 * Permission that lets a user open the Proxy Server page and log into it. Identifier returns the
 * Id constant, so the string can stand for the permission without an instance.
 */
using System.ComponentModel;
using Common.Logging;
using Pleasant.Authorization;

namespace BelriZo.Business.Data
{
    public class UseProxyServerPermission : Permission
    {
        public const string Id = "62E5A618-50A6-433D-9F0A-AC5C98196F80";

        public override string Identifier
        {
            get
            {
                return Id;
            }
        }

        public override string Name
        {
            get
            {
                return "Use Password Proxy Server";
            }
        }

        public override string Description
        {
            get
            {
                return "Allows the user to access the Proxy Server page and log into the Proxy Server.";
            }
        }
    }
}
