/*
 * Issues string tokens for a context and checks a token against that context, returning a bool.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor.Security
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IVerifiableTokenProvider<in TContext>
    {
        string Generate(TContext context);
        bool Validate(TContext context, string token);
    }
}
