/*
 * Empty marker scope that tags the nested dependency scopes opened by ProcessingResolverFactory.
 */
using Pleasant.DependencyInjection;
using Quartz;

namespace Pleasant.Processing
{
    public sealed class InstancePerProcessingResolver : InstanceScope { }
}
