/*
 * Base operation context exposing the acting user as an IPrincipal.
 */
using Pleasant.DependencyInjection;
using System.Security.Principal;

namespace BeltaTor.Context
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IOperationContext
    {
        IPrincipal ActingUser { get; }
    }
}
