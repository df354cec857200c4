/*
 * A name-and-password pair that IChatAdminContract takes on its calls to identify a named user;
 * both strings are copied as given, without checks.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class PleasantUserInfo
    {
        public PleasantUserInfo(string userName, string password)
        {
            UserName = userName;
            Password = password;
        }
        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }
    }
}
