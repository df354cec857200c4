/*
 * Read side of pending alerts: callers can check whether any are pending, then retrieve them; zero
 * or one implementation is injectable.
 */
using System.Collections.Generic;
using Pleasant.DependencyInjection;

namespace Pleasant.Web.Mvc.AlertMessenger
{
    [Injectable(InjectableCardinality.ZeroOrOne)]
    public interface IAlertMessageQueue
    {
        bool HasPendingMessages { get; }

        IEnumerable<AlertMessage> RetrieveMessages();
    }
}
