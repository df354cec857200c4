/*
 * Supplies a fixed RSA public key, given as XML with a modulus and an exponent, through
 * IPluginConfig. This class has the same shape as DevelopmentPluginConfig and differs only in the
 * key it returns.
 */
using BelriZo.Licensing;

namespace BelriZo.Business.Activation
{
    public class ProductionPluginConfig : IPluginConfig
    {
        public string PublicKeyXml
        {
            get { return "<RSAKeyValue><Modulus>3wtHYeAPZrfYJPxPrBrZi7gklofStMbGt/cMAUuKRQsRH1zVivJeGXz7ycT+d7bEGRHH29CX3/hpCRIVHBkse9vMXAX8iU2mRgCjV8rWBLn2ZGWZqalOBu8OQ7rxt22bgH8PrHHEkRNlxEqoQP3M0Izlhg3SCCGKCI7IStfhFZYEsIhYBS7tQpujh7VDwWdpkpYIVPzUu8myu3TnygOQEQznLFkuLU1rupmBTLNjI0yGmgBNzrpzq4aKbxLJJBsTpNhOUUBw6xOUMP7Q5hKIF3kX2AwZmxpWxCveYqtVGT/VxeGH2lFwDXlpvo+q9a9To5iXPHVCwGUNCIB8/uJOUw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"; }
        }
    }
}
