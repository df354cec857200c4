/*
 * Tracks registered database engines and maps each entity type to the one engine that owns it.
 * Register adds an engine and claims each type in its model's type map that passes the engine's
 * registration filter. Unregister drops the engine, clears it as default and removes its type
 * mappings.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pleasant.Extensions;

namespace MelveTec
{
  public class DatabaseEngineRegistry : IDatabaseEngineRegistry
  {
    public DatabaseEngine DefaultEngine
    {
      get
      {
        // With no explicit default, Single() throws unless exactly one engine is registered, so
        // zero or two engines both fail here.
        return _defaultEngine ?? _engines.Single();
      }
      set
      {
        // Assigning null is always allowed, so a default can be cleared and set again.
        if (_defaultEngine != null && value != null)
        {
          throw new InvalidOperationException("The default engine has already been set. Only one database engine may be configured as default during initialization.");
        }
        _defaultEngine = value;
      }
    }
    private DatabaseEngine _defaultEngine;

    private readonly Dictionary<Type, DatabaseEngine> _typeToEngine = new Dictionary<Type, DatabaseEngine>();
    private readonly List<DatabaseEngine> _engines = new List<DatabaseEngine>();

    public DatabaseEngine GetEngineFor(Type entityType)
    {
      // Throws KeyNotFoundException for a type no engine claimed; check HasEngineFor first when
      // unsure.
      return _typeToEngine[entityType];
    }

    public DatabaseEngine GetEngineFor<T>()
    {
      return _typeToEngine[typeof (T)];
    }

    public bool HasEngineFor(Type entityType)
    {
      return _typeToEngine.ContainsKey(entityType);
    }

    public bool HasEngineFor<T>()
    {
      return _typeToEngine.ContainsKey(typeof (T));
    }

    public void Register(DatabaseEngine engine)
    {
      if (engine == null)
      {
        throw new ArgumentNullException("engine");
      }

      if (_engines.Contains(engine))
      {
        throw new Exception("Engine already registered.");
      }

      _engines.Add(engine);

      // An engine without model information stays registered but claims no types.
      if (engine.EngineConfiguration.ModelInformation == null) return;

      var typeMap = engine.EngineConfiguration.ModelInformation.TypeMap;
      var typesInEngine = typeMap.Where(kvp => engine.EngineConfiguration.TypeRegistrationFilter(kvp.Key));

      foreach (var kvp in typesInEngine)
      {
        // The throw comes after the engine was added and earlier types in this loop were mapped,
        // and those entries remain.
        if (HasEngineFor(kvp.Key))
        {
          throw new Exception("This type is already registered for use by a different database engine: " + kvp.Key.FullName);
        }

        _typeToEngine[kvp.Key] = engine;
      }
    }

    public void Unregister(DatabaseEngine engine)
    {
      if (!_engines.Contains(engine)) return;

      _engines.Remove(engine);

      if (_defaultEngine == engine)
      {
        _defaultEngine = null;
      }

      _typeToEngine.RemoveMatching(kvp => kvp.Value == engine);
    }
  }
}
