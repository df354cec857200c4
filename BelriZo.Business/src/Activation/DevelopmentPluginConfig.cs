/*
 * Supplies a fixed RSA public key, given as XML with a modulus and an exponent, through
 * IPluginConfig. The only difference from ProductionPluginConfig is the key it returns, so code
 * that takes an IPluginConfig can switch between the two.
 */
using BelriZo.Licensing;

namespace BelriZo.Business.Activation
{
    public class DevelopmentPluginConfig : IPluginConfig
    {
        public string PublicKeyXml
        {
            get { return "<RSAKeyValue><Modulus>m11oGtrdWQ8poj63pJlh9wQK9nBe9GpI/u2CpMhP6XwNt2uIV+wQ7Sh7jlgamJ6BtK7i5ePZJMZjX21oAFfpaeKT1hDUrn/S4s8dro/TRUuo3BYSBpuJtCcwmJYqwxpMxWDVnwg3ydDOx8zNZRsteu/PbtNJ53YFRtkhWJv6d1ZuEAjl7iqEBbbr34vhXCQ66PVjVLQWzE17JZeG/FqvKP2hppuRjRx2b3Yk59qtbWME6yMbhbN43sdIDR07W1cwGyXUUzMmSzSIIy57KGG8IT6scAIRGrqeSc1r1EmGSw2g3pDM0eNRrazjNYqjO95RzB7Q0FW7oRfTt9MDJNAUNQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>"; }
        } 
   }
}
