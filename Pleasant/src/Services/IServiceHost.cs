/*
 * Contract for a host that can be started and stopped.
 */
namespace Pleasant.Services
{
    public interface IServiceHost
    {
        void Start();

        void Stop();
    }
}
