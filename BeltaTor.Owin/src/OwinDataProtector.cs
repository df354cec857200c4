/*
 * Wraps an OWIN data protector behind the library's own IDataProtector interface, passing each
 * Protect and Unprotect call straight to the wrapped instance and returning its bytes unchanged.
 */
using Microsoft.Owin.Security.DataProtection;

namespace BeltaTor.Owin
{
    public class OwinDataProtector : Security.IDataProtector
    {
        public OwinDataProtector(IDataProtector protector)
        {
            Protector = protector;
        }
        private IDataProtector Protector { get; }
        
        public byte[] Protect(byte[] userData)
        {
            return Protector.Protect(userData);
        }

        public byte[] Unprotect(byte[] protectedData)
        {
            return Protector.Unprotect(protectedData);
        }
    }
}
