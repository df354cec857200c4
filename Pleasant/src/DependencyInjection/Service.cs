using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// Resolves through the service locator that the container set up (see Pleasant.Autofac).
  /// </summary>
  public static class Service
  {
    public static T Get<T>() => ServiceLocator.Current.GetInstance<T>();

    public static IEnumerable<T> GetAll<T>() => ServiceLocator.Current.GetAllInstances<T>();
  }

  /// <summary>
  /// A service locator over a container scope; disposing it ends the scope.
  /// </summary>
  public interface IResolver : IServiceLocator, IDisposable
  {
    /// <summary>A child scope holding the additional mappings as well.</summary>
    IResolver BeginNestedScope(TypeMappingCollection additionalMappings);

    /// <summary>A child scope tagged with the scope T, so mappings of scope T share one instance in it.</summary>
    IResolver BeginNestedScope<T>(TypeMappingCollection additionalMappings) where T : InstanceScope, new();
  }
}
