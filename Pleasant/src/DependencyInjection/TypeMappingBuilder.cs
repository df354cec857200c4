using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Pleasant.EnvironmentInfo;

namespace Pleasant.DependencyInjection
{
  /// <summary>
  /// Finds the type mapping modules and builds the mappings of the enabled levels.
  /// </summary>
  public class TypeMappingBuilder
  {
    private readonly List<ITypeMappingModule> _modules = new List<ITypeMappingModule>();

    public IEnumerable<ITypeMappingModule> Modules => _modules;

    /// <summary>
    /// Registers the modules of the assemblies loaded in the domains and of those in their bin
    /// folders, so a module whose assembly is not loaded yet is found too.
    /// </summary>
    public void RegisterAppDomains(params AppDomain[] domains)
    {
      foreach (var domain in domains)
      {
        var folders = new[] { domain.BaseDirectory, domain.RelativeSearchPath }.Where(f => !String.IsNullOrEmpty(f))
          .Select(f => Path.Combine(domain.BaseDirectory, f)).Where(Directory.Exists).Distinct();
        foreach (var file in folders.SelectMany(f => Directory.GetFiles(f, "*.dll")))
        {
          try { Assembly.LoadFrom(file); }
          catch (BadImageFormatException) { }
          catch (FileLoadException) { }
        }
        foreach (var assembly in domain.GetAssemblies().Where(a => !a.IsDynamic))
          RegisterAssembly(assembly);
      }
    }

    /// <summary>Registers a new instance of each concrete module type of the assembly.</summary>
    public void RegisterAssembly(Assembly assembly)
    {
      Type[] types;
      try { types = assembly.GetTypes(); }
      catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }

      foreach (var type in types.Where(IsModuleType))
      {
        if (_modules.All(m => m.GetType() != type))
          RegisterModule((ITypeMappingModule)Activator.CreateInstance(type));
      }
    }

    /// <summary>
    /// Mono loads a type's fields only when the type is first looked at, so a type whose field
    /// needs an assembly that is missing (as System.Web.Helpers' charts need
    /// System.Web.DataVisualization) fails there; such a type is no module.
    /// </summary>
    private static bool IsModuleType(Type type)
    {
      try
      {
        return typeof(ITypeMappingModule).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract
          && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null;
      }
      catch (TypeLoadException)
      {
        return false;
      }
    }

    public void RegisterModule(ITypeMappingModule module)
    {
      _modules.Add(module ?? throw new ArgumentNullException(nameof(module)));
    }

    /// <summary>
    /// Builds the modules of each level in the order of the levels given; a level that is not
    /// given is left out.
    /// </summary>
    public TypeMappingCollection Build(bool isDebug, params TypeMappingModuleLevel[] levels)
    {
      var typeMappings = new TypeMappingCollection();
      foreach (var level in levels)
      {
        foreach (var module in _modules.Where(m => level.Equals(m.Level)))
        {
          module.Build(typeMappings);
          // A module that names the product's primary assembly stands for it.
          if (module is IPrimaryAssemblyProvider primaryAssemblyProvider)
            typeMappings.Register<IPrimaryAssemblyProvider>(x => primaryAssemblyProvider, InstanceScope.Singleton);
          if (isDebug)
            module.BuildDebug(typeMappings);
        }
      }
      return typeMappings;
    }
  }
}
