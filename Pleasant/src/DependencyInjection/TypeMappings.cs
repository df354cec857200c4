using System;
using System.Collections;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// The type mappings that the modules build. Registering one abstract type again adds another
  /// implementation: a single resolve gets the last one, IEnumerable of it gets them all.
  /// </summary>
  public class TypeMappingCollection : IEnumerable<TypeMapping>
  {
    private readonly List<TypeMapping> _mappings = new List<TypeMapping>();

    /// <summary>Raised for each mapping added.</summary>
    public event EventHandler<TypeMappingCollectionEventArgs> TypeMappingAdded;

    public void Register<TAbstract, TConcrete>(InstanceScope scope = null) where TConcrete : TAbstract
    {
      Register(typeof(TAbstract), typeof(TConcrete), scope);
    }

    public void Register<T>(InstanceScope scope = null)
    {
      Register(typeof(T), typeof(T), scope);
    }

    public void Register<TAbstract>(Func<IServiceLocator, TAbstract> factory, InstanceScope scope = null)
    {
      if (factory == null) throw new ArgumentNullException(nameof(factory));
      Add(new TypeMapping(typeof(TAbstract), null, locator => factory(locator), scope));
    }

    public void Register(Type concreteType, InstanceScope scope)
    {
      Register(concreteType, concreteType, scope);
    }

    /// <summary>
    /// A concrete type registered again for the same abstract type replaces its earlier mapping, so two modules that
    /// register the same type (as the site's and its web module's activators) give one instance of it.
    /// </summary>
    public void Register(Type abstractType, Type concreteType, InstanceScope scope = null)
    {
      if (abstractType == null) throw new ArgumentNullException(nameof(abstractType));
      if (concreteType == null) throw new ArgumentNullException(nameof(concreteType));
      _mappings.RemoveAll(m => m.AbstractType == abstractType && m.ConcreteType == concreteType);
      Add(new TypeMapping(abstractType, concreteType, null, scope));
    }

    /// <summary>Removes every mapping of the abstract type.</summary>
    public void Unregister(Type abstractType)
    {
      _mappings.RemoveAll(m => m.AbstractType == abstractType);
    }

    public void Unregister<TAbstract>()
    {
      Unregister(typeof(TAbstract));
    }

    /// <summary>Removes the mappings of the abstract type to this one concrete type.</summary>
    public void Unregister<TAbstract, TConcrete>() where TConcrete : TAbstract
    {
      _mappings.RemoveAll(m => m.AbstractType == typeof(TAbstract) && m.ConcreteType == typeof(TConcrete));
    }

    private void Add(TypeMapping mapping)
    {
      _mappings.Add(mapping);
      TypeMappingAdded?.Invoke(this, new TypeMappingCollectionEventArgs(mapping.AbstractType));
    }

    public IEnumerator<TypeMapping> GetEnumerator() => _mappings.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
