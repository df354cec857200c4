/*
 * Single registered service with paired Protect and Unprotect operations over byte arrays.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor.Security
{
    [Injectable(InjectableCardinality.OnlyOne)]
    public interface IDataProtector
    {
        byte[] Protect(byte[] data);
        byte[] Unprotect(byte[] data);
    }
}
