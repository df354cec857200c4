/*
 * Send side for alerts, with zero or one injectable implementation.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.AlertMessenger
{
    [Injectable(InjectableCardinality.ZeroOrOne)]
    public interface IAlertMessenger
    {
        void Send(AlertMessage message);
    }
}
