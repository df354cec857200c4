using System;
using CommonServiceLocator;

namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// Maps an abstract type to a concrete type, or to a factory when ConcreteType is null.
  /// </summary>
  public sealed class TypeMapping
  {
    internal TypeMapping(Type abstractType, Type concreteType, Func<IServiceLocator, object> concreteFactory, InstanceScope scope)
    {
      AbstractType = abstractType;
      ConcreteType = concreteType;
      ConcreteFactory = concreteFactory;
      Scope = scope ?? InstanceScope.PerDependency;
    }

    public Type AbstractType { get; private set; }

    public Type ConcreteType { get; private set; }

    public Func<IServiceLocator, object> ConcreteFactory { get; private set; }

    public InstanceScope Scope { get; private set; }
  }
}
