namespace Pleasant.Licensing {
  /// <summary>
  /// Key format rules for a product. KeyLength is expected to equal the sum of KeyFormat plus the
  /// delimiters between blocks; for example, blocks {5,5,5} with "-" give 17.
  /// </summary>
  public interface IKeyStrategy {
    /// <summary>
    /// Generates a new normalized key
    /// </summary>
    string Generate();

    /// <summary>
    /// Normalizes a dirty key (one without formatting and delimiters) to a clean one
    /// </summary>
    /// <param name="dirtyKey">The key to normalize</param>
    /// <returns>A clean key</returns>
    string Normalize(string dirtyKey);

    /// <summary>
    /// De-normalizes a clean key to a dirty one
    /// </summary>
    /// <param name="cleanKey">The key to de-normalize</param>
    /// <returns>A dirty key</returns>
    string Denormalize(string cleanKey);

    /// <summary>
    /// The number of chars per block in a key. Set to 0 for no delimiter
    /// </summary>
    int[] KeyFormat { get; set; }

    /// <summary>
    /// The delimiter to use for blocks in a key
    /// </summary>
    string KeyDelimiter { get; set; }

    /// <summary>
    /// The total length of a key with all blocks/delimiters
    /// </summary>
    int KeyLength { get; }
  }
}
