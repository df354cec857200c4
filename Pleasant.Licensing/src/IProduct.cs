using Pleasant.DependencyInjection;

namespace Pleasant.Licensing {
  /// <summary>
  /// Represents a product for activations
  /// </summary>
  [Injectable(InjectableCardinality.One)]
  public interface IProduct {
    /// <summary>
    /// The unique product key
    /// </summary>
    string ProductKey { get; }

    /// <summary>
    /// The product name
    /// </summary>
    string ProductName { get; }

    /// <summary>
    /// The <see cref="IKeyStrategy"/> the current <see cref="IProduct"/> uses
    /// </summary>
    IKeyStrategy LicenseKeyStrategy { get; }
  }
}
