using Pleasant.DependencyInjection;
using Pleasant.Licensing.Data;

namespace Pleasant.Licensing {
  /// <summary>
  /// Provides license generation and validation of incoming requests
  /// </summary>
  [Injectable(InjectableCardinality.One)]
  public interface IActivationValidationPlugin {
    /// <summary>
    /// Metadata about the current plugin
    /// </summary>
    IActivationPluginMetadata Metadata { get; }

    /// <summary>
    /// Validate the given request for a given license
    /// </summary>
    /// <param name="license">The license (including data payload) which is validated</param>
    /// <param name="request">The request to validate against the license</param>
    ValidationResult Validate(License license, ActivationRequest request);
  }
}
