namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// Where a module lives. Levels are equal when they are of one type; the builder runs the
  /// modules level by level in the order it is given, so a later level overrides an earlier one.
  /// </summary>
  public abstract class TypeMappingModuleLevel
  {
    public override bool Equals(object obj) => obj != null && obj.GetType() == GetType();

    public override int GetHashCode() => GetType().GetHashCode();
  }

  /// <summary>
  /// A set of type mappings, found by the <see cref="TypeMappingBuilder"/> in the loaded assemblies.
  /// </summary>
  public interface ITypeMappingModule
  {
    TypeMappingModuleLevel Level { get; }

    void Build(TypeMappingCollection typeMappings);

    /// <summary>Extra mappings, built after <see cref="Build"/> when debugging.</summary>
    void BuildDebug(TypeMappingCollection typeMappings);
  }
}
