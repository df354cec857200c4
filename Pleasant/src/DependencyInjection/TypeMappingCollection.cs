using System;
using System.Diagnostics.CodeAnalysis;
using NLog;

namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// The type of the event argument.
  /// </summary>
  public sealed class TypeMappingCollectionEventArgs : EventArgs
  {
    /// <summary>
    /// The abstract type added to the collection.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Cannot see how to rename. Justify in DI refactoring.")]
    public Type AbstractType { get; private set; }

    /// <summary>
    /// The internal constructor means only this assembly can raise these event arguments.
    /// </summary>
    internal TypeMappingCollectionEventArgs(Type abstractType)
    {
      AbstractType = abstractType;
    }
  }

  /// <summary>
  ///  Where the does this module live&#63;
  /// </summary>
  public sealed class NullModuleLevel : TypeMappingModuleLevel { }

  /// <summary>
  ///  Where the does this module live&#63;
  /// </summary>
  public sealed class DefaultModuleLevel : TypeMappingModuleLevel { }

  /// <summary>
  ///  Where the does this module live&#63;
  /// </summary>
  public sealed class ServiceModuleLevel : TypeMappingModuleLevel { }

  /// <summary>
  ///  Where the does this module live&#63;
  /// </summary>
  public sealed class BusinessModuleLevel : TypeMappingModuleLevel { }

  /// <summary>
  ///  Where the does this module live&#63;
  /// </summary>
  public sealed class ApplicationModuleLevel : TypeMappingModuleLevel { }
}
