using Pleasant.Licensing.Data;

namespace Pleasant.Licensing {
  /// <summary>
  /// Provides signing and encryption packaging routines
  /// </summary>
  public interface IActivationPackager {
    #region Signature handling

    /// <summary>
    /// Signs the payload with the provided key and packages it into a new versioned container
    /// </summary>
    /// <param name="payload">The data payload to sign</param>
    /// <param name="pluginMetadata">Metadata about the calling plugin</param>
    /// <param name="privateKeyXml">The XML which represents the private key used for signing</param>
    ActivationTransferObject PackSigned(ActivationPayload payload,
        IActivationPluginMetadata pluginMetadata,
        string privateKeyXml);

    /// <summary>
    /// Unpackages and validates the payload with the provided key
    /// </summary>
    /// <typeparam name="TPayload">The expected expected payload type of the packaged data</typeparam>
    /// <param name="transferObject">The packaged data to unpack</param>
    /// <param name="pluginMetadata">Metadata about the calling plugin</param>
    /// <param name="publicKeyXml">The XML which represents the public key used to validate the signing process</param>
    TPayload UnpackSigned<TPayload>(ActivationTransferObject transferObject,
        IActivationPluginMetadata pluginMetadata,
        string publicKeyXml)
      where TPayload : ActivationPayload;

    #endregion

    #region Encryption handling

    /// <summary>
    /// Encrypts the payload witht he provided key and packages it into a verisoned container
    /// </summary>
    /// <param name="payload">The data payload to encrypt</param>
    /// <param name="pluginMetadata">Metadata about the calling plugin</param>
    /// <param name="publicKeyXml">The XML which represents the public key used for the encryption process</param>
    ActivationTransferObject PackEncrypted(ActivationPayload payload,
        IActivationPluginMetadata pluginMetadata,
        string publicKeyXml);

    /// <summary>
    /// Decrypts and unpackages the payload with the provided key
    /// </summary>
    /// <typeparam name="TPayload">The expected expected payload type of the packaged data</typeparam>
    /// <param name="transferObject">The packaged data to unpack</param>
    /// <param name="pluginMetadata">Metadata about the calling plugin</param>
    /// <param name="privateKeyXml">The XML which represents the private key used to decrypt data</param>
    TPayload UnpackEncrypted<TPayload>(ActivationTransferObject transferObject,
        IActivationPluginMetadata pluginMetadata,
        string privateKeyXml)
      where TPayload : ActivationPayload;

    #endregion
  }
}
