/*
 * Two-call lifecycle contract: Initialize starts processing and Shutdown stops it.
 */
namespace Pleasant.Processing
{
    public interface IProcessingInitializer
    {
        void Initialize();

        void Shutdown();
    }
}
