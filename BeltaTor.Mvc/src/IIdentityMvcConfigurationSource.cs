using Pleasant.DependencyInjection;

namespace BeltaTor.Mvc
{
    /// <summary>
    /// Provides the <see cref="IIdentityMvcConfiguration"/> for the MVC module.
    /// </summary>
    [Injectable(InjectableCardinality.Unique)]
    public interface IIdentityMvcConfigurationSource
    {
        /// <summary>
        /// Builds the <see cref="IIdentityMvcConfiguration"/>.
        /// </summary>
        IIdentityMvcConfiguration Build();
    }
}
