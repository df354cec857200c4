/*
 * Receives one context per mail send attempt; the type parameter is contravariant.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Net.Mail.Logging
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IMailLogger<in TContext>
    {
        void Log(TContext context);
    }
}
