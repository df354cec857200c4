/*
 * Identifies one product build by name, version and distribution; ChannelInfo carries it, and
 * IChatAdminContract.GetProductVersionUserCount takes it as the key for a user count.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ZendaVia.Contract
{
    [DataContract]
    public class ProductExpandedDefinition
    {
        public ProductExpandedDefinition(string productName, string productVersion, string distribution)
        {
            ProductName = productName;
            ProductVersion = productVersion;
            Distribution = distribution;
        }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string ProductVersion { get; set; }

        [DataMember]
        public string Distribution { get; set; }
    }
}
