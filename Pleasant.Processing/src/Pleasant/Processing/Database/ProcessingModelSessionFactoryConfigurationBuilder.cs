/*
 * Closes the generic configuration builder over ProcessingModelSessionFactoryConfiguration and
 * adds no members.
 */
using MelveTec.Typed;

namespace Pleasant.Processing.Database
{
    public sealed class ProcessingModelSessionFactoryConfigurationBuilder : TypedSessionFactoryConfigurationBuilder<ProcessingModelSessionFactoryConfiguration>
    {
    }
}
