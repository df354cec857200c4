/*
 * Injectable factory through which the web client obtains its settings object.
 */
using Pleasant.DependencyInjection;

namespace Pleasant.Activation.WebClient
{
    [Injectable]
    public interface IWebActivationClientConfigFactory
    {
        IWebActivationClientConfig Build();
    }
}
