using System;

namespace Pleasant.Licensing {
  /// <summary>
  /// Both product key and plugin version must match the transfer object for encrypted payloads to
  /// unpack.
  /// </summary>
  public interface IActivationPluginMetadata {
    /// <summary>
    /// The product key the current product uses to identify itself
    /// </summary>
    string ProductKey { get; }

    /// <summary>
    /// The version of the plugin currently used
    /// </summary>
    Version PluginVersion { get; }

    /// <summary>
    /// The packager currently used for communcication between server and client
    /// </summary>
    IActivationPackager Packager { get; }
  }
}
