using System;

namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// Indicates that a class can be injected.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = false)]
  public class InjectableAttribute : Attribute
  {
    /// <summary>
    /// Creates a new Injectable attribute with the cardinality of a type without the attribute.
    /// </summary>
    public InjectableAttribute() : this(InjectableCardinality.Multiple) { }

    /// <summary>
    /// Creates a new Injectable attribute with a specified cardinality.
    /// </summary>
    /// <param name="cardinality">The cardinality of the injectable instances.</param>
    public InjectableAttribute(InjectableCardinality cardinality)
    {
      Cardinality = cardinality;
    }

    /// <summary>
    /// The cardinality of the injectable instances.
    /// </summary>
    public InjectableCardinality Cardinality { get; set; }

    /// <summary>
    /// Gets the cardinality for a type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns>Gets the cardinality using the InjectableAttribute if present (otherwise InjectableCardinality.Multiple).</returns>
    internal static InjectableCardinality GetCardinality(Type type)
    {
      // The final false argument means the attribute is looked up only on this type, never on a
      // base type.
      var injectableAttribute = (InjectableAttribute)GetCustomAttribute(type, typeof(InjectableAttribute), false);
      // A type without the attribute counts as Multiple.
      return injectableAttribute != null ? injectableAttribute.Cardinality : InjectableCardinality.Multiple;
    }
  }
}
