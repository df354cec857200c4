namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// How many implementations of an injectable type are expected. It documents the type: every
  /// registration is kept, a single resolve gets the last one and IEnumerable gets them all.
  /// The parts name the same four cardinalities in several ways; those names are aliases below.
  /// </summary>
  public enum InjectableCardinality
  {
    ExactlyOne,
    ZeroOrOne,
    Multiple,
    /// <summary>Several implementations, each in its own object scope.</summary>
    ManyObjectScopes,

    One = ExactlyOne, Single = ExactlyOne, OnlyOne = ExactlyOne, Unique = ExactlyOne, OneToOne = ExactlyOne,
    Singleton = ExactlyOne, OnePerRequestInScope = ExactlyOne, Keyed = ExactlyOne,
    Zero = ZeroOrOne, None = ZeroOrOne, Ignore = ZeroOrOne, ReplaceableTolerateMissing = ZeroOrOne,
    Default = Multiple, Many = Multiple, ZeroOrMore = Multiple, ZeroOrMany = Multiple, ZeroOrMulitple = Multiple,
    OptionalMultiple = Multiple, OneOrMany = Multiple, Unlimited = Multiple, Infinity = Multiple, Any = Multiple,
    Transient = Multiple, ByConvention = Multiple,
  }
}
