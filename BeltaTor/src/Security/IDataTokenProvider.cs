/*
 * Turns a TTicket into a string token, and Validate turns a token back into a ticket.
 */
using Pleasant.DependencyInjection;

namespace BeltaTor.Security
{
    [Injectable(InjectableCardinality.ZeroOrMore)]
    public interface IDataTokenProvider<TTicket>
    {
        string Generate(TTicket ticket);
        TTicket Validate(string token);
    }
}
