using Pleasant.DependencyInjection;

namespace Pleasant.Processing
{
    /// <summary>
    /// Contributes type mappings to the resolver. Many modules may be registered.
    /// </summary>
    [Injectable]
    // ReSharper disable once InconsistentNaming - Part of the public API
    public interface IProcessingResolverTypeMappingModule
    {
        void Build(TypeMappingCollection typeMappings);
    }
}
