namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// The lifetime of the instances of a mapping. Scopes are equal when they are of one type, so a
  /// new instance of a scope type serves as the key and tag of that scope.
  /// </summary>
  public abstract class InstanceScope
  {
    /// <summary>One instance for the root container.</summary>
    public static readonly InstanceScope Singleton = new InstancePerRootContainer();

    /// <summary>A new instance for each dependency; the scope of a mapping that names none.</summary>
    internal static readonly InstanceScope PerDependency = new InstancePerDependency();

    public override bool Equals(object obj) => obj != null && obj.GetType() == GetType();

    public override int GetHashCode() => GetType().GetHashCode();
  }

  /// <summary>
  /// One instance for each web request (the host maps it to its request scope).
  /// </summary>
  public sealed class InstancePerWebRequest : InstanceScope { }
}
