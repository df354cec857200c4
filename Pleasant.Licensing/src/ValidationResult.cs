using System;
using Pleasant.Licensing.Data;

namespace Pleasant.Licensing {
  /// <summary>
  /// Outcome of a validation plugin; built only through the three factory methods.
  /// </summary>
  public sealed class ValidationResult {

    private ValidationResult() { }

    /// <summary>
    /// The unique activation ID of the deactivation-request
    /// </summary>
    public int? ActivationId { get; private set; }

    /// <summary>
    /// Whether or not to remove the activation/deactivate
    /// </summary>
    public bool CloseActivation { get; private set; }

    /// <summary>
    /// The new expiry date of the license
    /// </summary>
    public DateTimeOffset? ExpiryDate { get; private set; }

    /// <summary>
    /// Custom data returned from the validator to be used by the client
    /// </summary>
    public DataBlock ResponseData { get; private set; }


    /// <summary>
    /// A new activation: ActivationId stays null and CloseActivation stays false.
    /// </summary>
    public static ValidationResult New(DataBlock responseData, DateTimeOffset? expiryDate) {
      return new ValidationResult() { ResponseData = responseData, ExpiryDate = expiryDate };
    }

    /// <summary>
    /// Renews the existing activation with the given id and a possibly new expiry date.
    /// </summary>
    public static ValidationResult Renew(int activationId, DataBlock responseData, DateTimeOffset? expiryDate) {
      return new ValidationResult() { ActivationId = activationId, ResponseData = responseData, ExpiryDate = expiryDate };
    }

    public static ValidationResult Invalid(DataBlock responseData) {
      // Invalid leaves ExpiryDate and ActivationId null and marks the activation to be closed.
      return new ValidationResult() { ResponseData = responseData, CloseActivation = true };
    }
  }
}
