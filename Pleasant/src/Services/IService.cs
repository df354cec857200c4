/*
 * Contract for a service that can be initialized and later shut down.
 */
namespace Pleasant.Services
{
    public interface IService
    {
        void Initialize();

        void ShutDown();
    }
}
