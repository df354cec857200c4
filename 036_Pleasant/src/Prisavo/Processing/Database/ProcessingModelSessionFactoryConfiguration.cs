using MelveTec.Typed;

namespace Prisavo.Processing.Database
{
    /// <summary>
    /// The session factory config.
    /// </summary>
    public sealed class ProcessingModelSessionFactoryConfiguration : TypedSessionFactoryConfiguration
    {
    }
}
