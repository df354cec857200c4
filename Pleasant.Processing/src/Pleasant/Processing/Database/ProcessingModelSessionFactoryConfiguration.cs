using MelveTec.Typed;

namespace Pleasant.Processing.Database
{
    /// <summary>
    /// The session factory config.
    /// </summary>
    public sealed class ProcessingModelSessionFactoryConfiguration : TypedSessionFactoryConfiguration
    {
    }
}
